/*
 * Builds a box around the dice area from a child named "Collider". That child is renamed "Back",
 * stretched to the camera's view, and copied four times to make side walls 8 units deep. The walls
 * extend from the back plate toward -z. The "Back" name is what Dice checks to let a dropped die
 * stay in place.
 */
using UnityEngine;

public class EdgeCollision : MonoBehaviour {
    private float height;
    private float width;
    private float wallHeight;
    private GameObject colBox;

    // Use this for initialization
    void Start () {
        // Uses the orthographic view: with size 5, height is 5*2-2 = 8, and at aspect 1.5 width is
        // 12.
        height = Camera.main.orthographicSize * 2.0f - 2;
        width = height * Camera.main.aspect;
        wallHeight = 8;
        colBox = transform.Find("Collider").gameObject;
        if(colBox != null)
        {
            colBox.transform.name = "Back";

            //Left collider box
            GameObject  left = Instantiate(colBox, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            left.transform.parent = this.transform;
            left.transform.localPosition = new Vector3(0,0,0);
            left.transform.name = "Left";

            //Right collider box
            GameObject right = Instantiate(colBox, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            right.transform.parent = this.transform;
            right.transform.localPosition = new Vector3(0,0,0);
            right.transform.name = "Right";

            //Top Collider box
            GameObject top = Instantiate(colBox, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            top.transform.parent = this.transform;
            top.transform.localPosition = new Vector3(0,0,0);
            top.transform.name = "Top";

            //Bottom collider box
            GameObject bottom = Instantiate(colBox, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            bottom.transform.parent = this.transform;
            bottom.transform.localPosition = new Vector3(0,0,0);
            bottom.transform.name = "Bottom";


            //Here scales the back collider box to the width and height of the screen.
            colBox.transform.localScale = new Vector3(width, height, .1f);
            // Walls are placed from the scaled back plate's world bounds, so its scale must be set
            // before this line.
            Bounds colSize = colBox.transform.GetComponent<Collider>().bounds;

            //Side collider boxes
            left.transform.localPosition = new Vector3(-colSize.size.x/2, 0 , -(wallHeight/2));
            // Side walls are 0.1 thick in x and as tall as the view; the top and bottom walls are
            // 0.1 thick in y and as wide as the view.
            left.transform.localScale = new Vector3(.1f, height, wallHeight);

            right.transform.localPosition = new Vector3(colSize.size.x/2, 0 , -(wallHeight/2));
            right.transform.localScale = new Vector3(.1f, height, wallHeight);

            top.transform.localPosition = new Vector3(0, colSize.size.y/2 , -(wallHeight/2));
            top.transform.localScale = new Vector3(width, 0.1f, wallHeight);

            bottom.transform.localPosition = new Vector3(0, -colSize.size.y/2 , -(wallHeight/2));
            bottom.transform.localScale = new Vector3(width, 0.1f, wallHeight);

            colBox.layer = 0;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + .8f, this.transform.position.z);
        }
    }
}
