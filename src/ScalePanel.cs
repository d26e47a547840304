/*
 * Shrinks a leaderboard panel on narrow screens. At start it measures the camera's visible world
 * area, and when width over height is below 0.62 it scales the panel's x and y by that ratio
 * divided by 0.62.
 */
using UnityEngine;

public class ScalePanel : MonoBehaviour
{
    float width, height;
    double screenscale;

    public GameObject leaderPanel;

    // Use this for initialization
    void Start()
    {
        SetBasicValues();
    }

    // Update is called once per frame
    void Update()
    {

    }

    // width and height of screen
    private void SetBasicValues()
    {
        float mostLeft, mostRight, mostUp, mostDown;

        // The top-right viewport corner at the camera's depth gives the right and top edges, and
        // the left and bottom edges are mirrored around the camera center.
        Vector3 topRightCorner = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(Camera.main.transform.position.z)));
        mostLeft = Camera.main.transform.position.x - (topRightCorner.x - Camera.main.transform.position.x);
        mostRight = topRightCorner.x;
        mostUp = topRightCorner.y;
        mostDown = Camera.main.transform.position.y - (topRightCorner.y - Camera.main.transform.position.y);

        width = mostRight - mostLeft;
        height = mostUp - mostDown;
        screenscale = width / height;
        // For example, an aspect of 0.5 scales the panel by 0.5 / 0.62, about 0.81, which keeps
        // its proportions.
        if (screenscale < 0.62f)
        {
            float newScale = (float)screenscale / 0.62f;
            leaderPanel.transform.localScale = new Vector3(leaderPanel.transform.localScale.x * newScale, leaderPanel.transform.localScale.y * newScale, 1);
        }
    }
}
