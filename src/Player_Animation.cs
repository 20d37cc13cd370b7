using UnityEngine;

public class Player_Animation : MonoBehaviour
{
    public Animator m_Animator;
    // Start is called before the first frame update
    void Start()
    {
        m_Animator = gameObject.GetComponent<Animator>();
    }

    public void IsRunnig(bool isRun)
    {
        // The name must match the Animator bool exactly, spelling included.
        m_Animator.SetBool("IsRunnig", isRun);
    }

    public void IsJump()
    {
        m_Animator.SetTrigger("IsJump");
    }
}
