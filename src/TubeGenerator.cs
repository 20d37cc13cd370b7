/*
 * On Start, builds a tube downward from this object, which is itself the first end. Sections are
 * spawned one below another and linked by FixedJoint2D, and a second end is spawned and placed at
 * the bottom. Both ends get every rigidbody in the chain for SeeThrough and DestroyTube, and each
 * end's connectSection is set to its neighbouring section. DestroyTube breaks the whole chain
 * through this object's TubeEnd and plays the break sound.
 */
using Jalrevia;
using UnityEngine;

public class TubeGenerator : MonoBehaviour
{
    [SerializeField] int tubeLength;
    [SerializeField] GameObject tubeSectionToSpawn;
    [SerializeField] GameObject tubeEndToSpawn;

	public Jalrevia.AudioEvent tubeBreakAudio;

    void Start()
    {
        GeneratePipe();
    }

    void GeneratePipe() {
        TubeEnd tubeEnd = GetComponent<TubeEnd>();
        // The second end starts at this object's position and is moved to the bottom once the
        // chain's last position is known.
        GameObject startEnd = Instantiate(tubeEndToSpawn, transform.position, Quaternion.identity);
        TubeEnd secondTubeEnd = startEnd.GetComponent<TubeEnd>();
        tubeEnd.AddRigidbody(GetComponent<Rigidbody2D>());
        secondTubeEnd.AddRigidbody(GetComponent<Rigidbody2D>());
        // The first section sits 0.32 below and later ones 0.194 apart. With tubeLength 3,
        // sections sit at -0.32, -0.514, -0.708 and -0.902, and the second end at -1.096, giving
        // tubeLength + 1 sections.
        GameObject currentTube = Instantiate(tubeSectionToSpawn, transform.position - new Vector3(0, 0.32f, 0), Quaternion.identity);
        currentTube.GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
        tubeEnd.connectSection = currentTube.GetComponent<Rigidbody2D>();
        currentTube.GetComponent<Joint>().generator = this;
        // This end and the first section are jointed to each other in both directions.
        GetComponent<FixedJoint2D>().connectedBody = currentTube.GetComponent<Rigidbody2D>();
        Vector3 currentPosition = currentTube.transform.position;
        GameObject currentGameObject = currentTube;
        tubeEnd.AddRigidbody(currentTube.GetComponent<Rigidbody2D>());
        secondTubeEnd.AddRigidbody(currentTube.GetComponent<Rigidbody2D>());
        for (int i = 0; i < tubeLength; i++) {
            GameObject nextTube = Instantiate(tubeSectionToSpawn, currentPosition - new Vector3(0, 0.194f, 0), Quaternion.identity);
            nextTube.GetComponent<FixedJoint2D>().connectedBody = currentGameObject.GetComponent<Rigidbody2D>();
            nextTube.GetComponent<Joint>().generator = this;
            currentPosition = nextTube.transform.position;
            currentGameObject = nextTube;
            tubeEnd.AddRigidbody(nextTube.GetComponent<Rigidbody2D>());
            secondTubeEnd.AddRigidbody(nextTube.GetComponent<Rigidbody2D>());
        }
        // A new joint is added because the last section's own FixedJoint2D already points up the
        // chain to the section above.
        FixedJoint2D fixedJoint2D = currentGameObject.AddComponent<FixedJoint2D>();
        fixedJoint2D.connectedBody = startEnd.GetComponent<Rigidbody2D>();
        startEnd.transform.position = currentPosition - new Vector3(0, 0.194f, 0);
        startEnd.GetComponent<FixedJoint2D>().connectedBody = currentGameObject.GetComponent<Rigidbody2D>();
        tubeEnd.AddRigidbody(startEnd.GetComponent<Rigidbody2D>());
        secondTubeEnd.AddRigidbody(startEnd.GetComponent<Rigidbody2D>());
        // The last section becomes the second end's connectSection, mirroring the first end's link
        // to the first section.
        secondTubeEnd.connectSection = currentGameObject.GetComponent<Rigidbody2D>();
    }

    public void DestroyTube() {
        GetComponent<TubeEnd>().DestroyTube();
        tubeBreakAudio.Post(this.gameObject);
    }
}
