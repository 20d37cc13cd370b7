/*
 * A liquid or food particle that keeps a global drop count, maps its type to a physics layer, and
 * reacts to tagged triggers it enters. Effectors play a pass-through sound, changers may convert
 * its type, and collectors score and destroy it.
 */
using Jalrevia;
using UnityEngine;

public class Drop : MonoBehaviour
{
    public enum Type
    { water, urine, alcool, ethanol, food, digest, poop }

    public Type type;

    public AudioEvent dropPassThroughAudio;

    private void Awake()
    {
        // Paired with the decrement in DestroyDrop, so the count stays correct only if drops are
        // removed through that method rather than a bare Destroy.
        GameManager.Instance.dropCount++;
    }

    private void Update()
    {
        // Pressing P turns every live drop into urine at once, since each drop checks the key
        // itself.
        if(Input.GetKeyDown(KeyCode.P))
        {
            SetType(Type.urine);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Effector"))
        {
            dropPassThroughAudio.Post(gameObject);
        }
        else if(other.CompareTag("LiquidChanger"))
        {
            // The tags are checked in order and only the first match acts, so a collider is
            // expected to carry exactly one of these roles.
            other.GetComponent<LiquidChanger>().ChangeDrop(this);
        }
        else if(other.CompareTag("Collector"))
        {
            other.GetComponent<Collector>().Collect(this);
        }
    }

    public void SetType(Type newType)
    {
        // The layer and the type field change together so physics filtering by layer always
        // matches the logical type.
        switch(newType)
        {
            case Type.water:
                gameObject.layer = LayerMask.NameToLayer("H2O");
                type = Type.water;
                break;

            case Type.urine:
                gameObject.layer = LayerMask.NameToLayer("Urine");
                type = Type.urine;
                break;

            case Type.alcool:
                gameObject.layer = LayerMask.NameToLayer("Alcool");
                type = Type.alcool;
                break;

            case Type.ethanol:
                gameObject.layer = LayerMask.NameToLayer("Ethanol");
                type = Type.ethanol;
                break;

            case Type.food:
                gameObject.layer = LayerMask.NameToLayer("Food");
                type = Type.food;
                break;

            case Type.digest:
                gameObject.layer = LayerMask.NameToLayer("Digest");
                type = Type.digest;
                break;

            case Type.poop:
                gameObject.layer = LayerMask.NameToLayer("Poop");
                type = Type.poop;
                break;

            // Reached only for a value outside the enum, such as a cast integer; the drop is then
            // left unchanged.
            default:
                Debug.LogWarning("No valid drop type selected");
                break;

        }
    }

    public void DestroyDrop()
    {
        // Decremented before Destroy, which removes the object only at the end of the frame.
        GameManager.Instance.dropCount--;
        Destroy(gameObject);
    }
}
