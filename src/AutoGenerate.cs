/*
 * Outside the editor, spawns an active copy of Copy under Board, then waits rate seconds before
 * spawning the next one.
 */
using UnityEngine;

public class AutoGenerate : MonoBehaviour
{
    public GameObject Copy;

    public float rate = 1.0f;
    private bool born = true;

    private void Start()
    {
        if (EditorManager.instance)
        {
            gameObject.GetComponent<AutoGenerate>().enabled = false;
            return;
        }
    }

    private void FixedUpdate()
    {
        if (born)
            Generate();
    }

    private void Generate()
    {
        GameObject dar = Instantiate(Copy, Copy.transform.position, Copy.transform.rotation) as GameObject;
        dar.transform.SetParent(GameObject.Find("Board").transform);
        dar.SetActive(true);
        // born gates FixedUpdate until Ready runs, so a rate of 1.0 gives one spawn per second.
        born = false;

        Invoke("Ready", rate);
    }

    private void Ready()
    {
        born = true;
    }
}
