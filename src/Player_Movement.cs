/*
 * Drives the player. Update reads input into a pending impulse and a horizontal speed, and
 * FixedUpdate applies them with a vertical speed clamp. It owns the static killState and
 * killDuration that enemies and spawners read, runs the 8 second kill timer, and tracks three
 * lives shown as heart images. An enemy or fireball hit disables the collider and input, so the
 * player drops off screen, where resetPlayer restores it and raises the retry script's start
 * state. At zero lives it raises the retry state and removes itself.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class Player_Movement : MonoBehaviour
{
	public static float killDuration;
	public static bool killState;
    private Rigidbody2D rb;
    private Collider2D capsule;
    private Vector2 force;
    public float speed;
    private float horizontalMovement, jumpTime;
    private string playerState;
    public Animator animator;
    private bool isGrounded, isHit, postMortem;
    public Image[] hearts;
    private int lifeLeft;
    private Vector2 resetPos;


    private void Start()
    {
        killDuration = 0;
        killState = false;
        rb = GetComponent<Rigidbody2D>();
        capsule = GetComponent<CapsuleCollider2D>();
        playerState = "neutral";
        lifeLeft = 3;
        isHit = false;
        postMortem = false;
        // Where the player is put back after falling off screen.
        resetPos = new Vector2(0f,-3.75f);
    }

    // Update is called once per frame
    void Update()
    {
        movePlayer();
        lives();
        if(ceilingCheck()){
            playerState = "falling";
        }
        if(killState)
        {
            killDuration += Time.deltaTime;
            if(killDuration >= 8)
            {
                killDuration = 0;
                killState = false;
            }
        }

        if(lifeLeft == 0)
        {
            Retry_script.retryState = true;
            Destroy(gameObject);
        }  

        // A screen y of -70 pixels or lower means the player has dropped clear of the bottom of
        // the view, as happens after a hit.
        if(Camera.main.WorldToScreenPoint(transform.position).y <= -70)
        {
            resetPlayer();
        }
    }

    void FixedUpdate()
	{
        // While the jump button is held, ground is not rechecked, so isGrounded stays true and the
        // jump keeps gaining impulse.
        if(playerState != "jumping")
        {
            isGrounded = groundCheck();
        }
        velocityCheck();
        rb.velocity = new Vector2(horizontalMovement,rb.velocity.y);
        // Moving right sets a negative x scale, and zero input leaves the facing unchanged.
        if(horizontalMovement > 0)
        {   
            transform.localScale = new Vector3(-7.8f,7.8f,1);
        }
        if(horizontalMovement < 0)
        {
            transform.localScale = new Vector3(7.8f,7.8f,1);
        }
    }

     private bool groundCheck(){
         // Four short rays start 0.2125 units to either side of center and test the Platform and
         // Border layers; any hit counts as ground and restarts the jump timer.
         bool left = Physics2D.Raycast(new Vector2(transform.position.x-0.2125f, transform.position.y),Vector2.down, 0.4125f, LayerMask.GetMask("Platform"));
         bool right = Physics2D.Raycast(new Vector2(transform.position.x+0.2125f, transform.position.y),Vector2.down, 0.4125f,  LayerMask.GetMask("Platform"));
         bool borderLeft = Physics2D.Raycast(new Vector2(transform.position.x-0.2125f, transform.position.y),Vector2.down, 0.4125f, LayerMask.GetMask("Border"));
         bool borderRight = Physics2D.Raycast(new Vector2(transform.position.x+0.2125f, transform.position.y),Vector2.down, 0.4125f,  LayerMask.GetMask("Border"));
        if(left || right || borderLeft || borderRight){
            jumpTime = 0;
            return true;
        }else{
            return false;
        }
     }

     /// <summary>
     /// The same rays cast upward; a hit marks the player as falling and zeroes jumpTime.
     /// </summary>
     private bool ceilingCheck(){
         bool left = Physics2D.Raycast(new Vector2(transform.position.x-0.2125f, transform.position.y),Vector2.up, 0.4125f, LayerMask.GetMask("Platform"));
         bool right = Physics2D.Raycast(new Vector2(transform.position.x+0.2125f, transform.position.y),Vector2.up, 0.4125f,  LayerMask.GetMask("Platform"));
         bool borderLeft = Physics2D.Raycast(new Vector2(transform.position.x-0.2125f, transform.position.y),Vector2.up, 0.4125f, LayerMask.GetMask("Border"));
         bool borderRight = Physics2D.Raycast(new Vector2(transform.position.x+0.2125f, transform.position.y),Vector2.up, 0.4125f,  LayerMask.GetMask("Border"));
        if(left || right || borderLeft || borderRight){
            jumpTime = 0;
            return true;
        }else{
            return false;
        }
     }

     void movePlayer(){
        // Holding Jump while grounded queues an upward impulse of 1 for each physics step.
        // jumpTime sums frame time and clears isGrounded after 0.6 s, which caps how long the hold
        // lasts.
        if(Input.GetButton("Jump") && isGrounded && !postMortem){
            force = new Vector2(0,1);
            isGrounded = true;
            playerState = "jumping";
            jumpTime += Time.deltaTime;
            animator.SetBool("isJumped", true);
            if(jumpTime >= 0.6){
                isGrounded = false;
                jumpTime = 0;
            }
        }else{
            force = new Vector2(0,0);
            playerState = "falling";
            animator.SetBool("isJumped", false);
            animator.SetBool("isDiving", false);
            animator.SetBool("isGliding", false);
        }
        // Only while the player is falling downward, Up sets a slow glide velocity of -1 and Down
        // sets a dive velocity of -6.
        if(playerState == "falling" && !postMortem){
            if(Input.GetAxisRaw("Vertical") == 1 && rb.velocity.y < 0)
            {
                rb.velocity = new Vector2(0,-1);
                playerState = "gliding";
                animator.SetBool("isDiving", false);
                animator.SetBool("isGliding", true);
            }else if(Input.GetAxisRaw("Vertical") == -1 && rb.velocity.y < 0 && !postMortem)
            {
                rb.velocity = new Vector2(0,-6);
                playerState = "diving";
                animator.SetBool("isGliding", false);
                animator.SetBool("isDiving", true);
            }else
            {
                animator.SetBool("isFalling", true);
            }
        }
        // After a hit, horizontalMovement keeps its last value until the reset.
        if(!postMortem)
        {
            horizontalMovement = Input.GetAxisRaw("Horizontal") * speed;    
        }
        
     }

    void velocityCheck(){
        // Keeps vertical speed within ±6 and skips the queued impulse at 6 or above; for example,
        // at vy 6.3 the speed is set to 6 and no impulse is added.
        if(rb.velocity.y >= 6)
        {
            rb.velocity = new Vector2(horizontalMovement, 6);
        }else{
            rb.AddForce(force,ForceMode2D.Impulse);
        }
        if(rb.velocity.y <= -6)
        {
            rb.velocity = new Vector2(horizontalMovement, -6);
        }
    }

    void lives()
    {
        // Shows one heart per remaining life; with lifeLeft at 2 and three hearts, hearts 0 and 1
        // show and heart 2 is hidden.
        for(int i = 0; i < hearts.Length; i++)
        {
            if(i < lifeLeft)
        {
            hearts[i].enabled = true;
        }else
        {
            hearts[i].enabled = false;
        }
        }
        
    }

    void OnCollisionEnter2D(Collision2D col){
        // isHit stops the very next enemy contact from costing another life, and any collision
        // that fails this test clears the flag.
        if ((col.gameObject.tag == "Enemy" || col.gameObject.tag == "Fireball") && !killState && !isHit)
        {
            postMortem = true;
            lifeLeft--;
            isHit = true;
            capsule.enabled = false;
            rb.AddForce(new Vector2(0,10), ForceMode2D.Impulse);
        }else{
            isHit = false;

            // Fireball contact costs a life even during the kill state or right after a hit.
            if (col.gameObject.tag == "Fireball")
            {
                postMortem = true;
                lifeLeft--;
                isHit = true;
                capsule.enabled = false;
                rb.AddForce(new Vector2(0,10), ForceMode2D.Impulse);
            }
        }

        if (col.gameObject.tag == "Buff")
        {
            killState = true;
        }
    }

    private void resetPlayer(){
        postMortem = false;
        transform.position = resetPos;
        capsule.enabled = true;
        // Raising startState makes the retry script clear enemies and buffs, pause time and show
        // the start panel.
        Retry_script.startState = true;
        rb.AddForce(new Vector2(0,10), ForceMode2D.Impulse);
    }
    
}
