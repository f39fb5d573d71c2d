/*
 * Moves six UI panels between a horizontal and a vertical container when the screen switches
 * between landscape and portrait. It also gives GameManager the matching baseSize. Start records
 * the starting orientation, and Update compares the screen's width and height every frame. It acts
 * only on the frame when the orientation flips. Start also keeps the initial local scales of the
 * containers and panels.
 */
using UnityEngine;

public class OrientationChangeDetector : MonoBehaviour
{
    public GameObject panelHorizontal;
    public GameObject panelVertical;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject panel4;
    public GameObject panel5;
    public GameObject panel6;

    private bool IsVertical = false;

    private Vector3 p1Scale;
    private Vector3 p2Scale;
    private Vector3 p3Scale;
    private Vector3 p4Scale;
    private Vector3 p5Scale;
    private Vector3 p6Scale;
    private Vector3 panelHorizontalScale;
    private Vector3 panelVerticalScale;

    private void Start()
    {
        // Only width less than height counts as vertical, so a square screen is horizontal. Start
        // only records the state; panels move only after a later change.
        if (Screen.width < Screen.height)
        {
            IsVertical = true;
        }
        else
        {
            IsVertical = false;
        }

        panelHorizontalScale = panelHorizontal.transform.localScale;
        panelVerticalScale = panelVertical.transform.localScale;

        p1Scale = panel1.transform.localScale;
        p2Scale = panel2.transform.localScale;
        p3Scale = panel3.transform.localScale;
        p4Scale = panel4.transform.localScale;
        p5Scale = panel5.transform.localScale;
        p6Scale = panel6.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {

        if (Screen.width < Screen.height)
        {
            if (IsVertical == false)
            {
                Debug.Log("Switched to vertical orientation");

                // The vertical container is sized 720×1612 in portrait and 720×720 in landscape.
                panelVertical.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1612);

                // With worldPositionStays false, each panel keeps its local position, rotation and
                // scale relative to the new parent. Each SetParent makes the panel the last child,
                // so the order of these calls sets the sibling order.
                panel1.transform.SetParent(panelVertical.transform, false);
                panel2.transform.SetParent(panelVertical.transform, false);
                panel3.transform.SetParent(panelVertical.transform, false);
                panel4.transform.SetParent(panelVertical.transform, false);
                panel5.transform.SetParent(panelVertical.transform, false);
                panel6.transform.SetParent(panelVertical.transform, false);

                // baseSize is 6 in portrait and 12 in landscape.
                GameManager.baseSize = 6;
            }
            IsVertical = true;
        }
        else
        {
            if (IsVertical == true)
            {
                Debug.Log("Switched to horizontal orientation");

                panelVertical.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 720);

                panel1.transform.SetParent(panelHorizontal.transform, false);
                panel2.transform.SetParent(panelHorizontal.transform, false);
                panel3.transform.SetParent(panelHorizontal.transform, false);
                panel5.transform.SetParent(panelHorizontal.transform, false);
                panel6.transform.SetParent(panelHorizontal.transform, false);
                // Panel4 is moved last here, so the horizontal sibling order is 1, 2, 3, 5, 6, 4.
                panel4.transform.SetParent(panelHorizontal.transform, false);

                GameManager.baseSize = 12;
            }
            IsVertical = false;
        }
    }
}
