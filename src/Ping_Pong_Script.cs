using UnityEngine;

public class Ping_Pong_Script : MonoBehaviour
{
    private bool detectColx, detectColy;
    private Vector2 position;
    private Rigidbody2D rb;
    public float torque, speedx, speedy;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Range(0,2) gives 0 or 1, so each axis gets a sign of -1 or +1.
        speedx *= Random.Range(0,2) * 2 -1;
        speedy *= Random.Range(0,2) * 2 - 1;
        launch();
    }

    // Update is called once per frame
    void Update()
    {
        // The spin goes through the transform at torque degrees per second. The launch velocity is
        // set only once.
        transform.Rotate(new Vector3(0,0,1) * Time.deltaTime * torque);
    }

    private void launch(){
        rb.velocity = new Vector2(speedx, speedy);
    }
}
