using UnityEngine;

public class IKScript : MonoBehaviour
{
    public Animator animator;

    public Transform LHandPos1;
    public float LHandWeight;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnAnimatorIK(int layerIndex)
    {
        // Set the IK Position of the left hand
        LHandWeight = animator.GetFloat("LHandWeight");

        animator.SetIKPosition(AvatarIKGoal.LeftHand, LHandPos1.position);
        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, LHandWeight);
    }
}
