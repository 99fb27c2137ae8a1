/*
 * Sways the object on local X and Z with independent sine waves. Speeds set the phase rate in
 * radians per second, amounts set the amplitude, and Y stays 0.
 */
using UnityEngine;

public class WaveMove : MonoBehaviour {

    public float speedX;
    public float speedY;
    public float xAmount;
    public float yAmount;
    float curX;
    float curY;
 
    void Update()
    {
        curX += speedX * Time.deltaTime;
        curY += speedY * Time.deltaTime;


        transform.localPosition = new Vector3(Mathf.Sin(curX)*xAmount, 0, Mathf.Sin(curY)*yAmount);
    }

}
