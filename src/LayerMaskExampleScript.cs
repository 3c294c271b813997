using UnityEngine;

// This script sets the weight of the layer show in the LayerMask example scene
public class LayerMaskExampleScript : MonoBehaviour
{
    // The animator
    private Animator animator;

    // the weight of layer
    public float weight;

    // the time when the weight is change
    public float startTime;

    // the value how fast should the weight of the layer change
    public float timer;

    // Changes when timer is done
    public bool timerBool = true;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checks if the weight is 1 and timer is true, then starts a 
        // new timer and sets the timer boolean to false
        if (weight == 1 && timerBool == true)
        {
            // Set the start time
            startTime = Time.time;

            // Set the timer boolean to false so the code beneth won't run
            // and the animator won't constantly go from 0 to 1 or 1 to 0
            timerBool = false;
        }

        // Checks if the weight is equal to 0 and timer is false, then starts a 
        // new timer and sets the timer boolean to true
        else if (weight == 0 && timerBool == false)
        {
            // Set the new starttime
            startTime = Time.time;

            // Resets the timer boolean so the code above will run again.
            timerBool = true;
        }

        // Calculates the timer time
        timer = (Time.time - startTime) * 0.7f;

        // Sets the weight of the layer based on the timer boolean
        if (timerBool == true)
        {
            weight = Mathf.Lerp(0f, 1f, timer);
        }

        else
        {
            weight = Mathf.Lerp(1f, 0f, timer);
        }

        // Uses the Animator.SetLayerWEight function to set the weight, where 1
        // is layer LayerMask
        animator.SetLayerWeight(1, weight);
    }
}
