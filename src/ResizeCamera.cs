/*
 * Sets the orthographic size so the camera's width equals the background sprite's width.
 * Optionally it also moves the camera so the bottom of the view meets the sprite's bottom edge.
 */
using UnityEngine;

public class ResizeCamera : MonoBehaviour
{


    public SpriteRenderer bgResize;
    public Camera myCamera;
	public bool fixPosBottom;

    void Start()
    {
        Resize();
    }

    void Resize()
    {
        var bounds = bgResize.bounds.size;
        // For example, a sprite 20 wide and an aspect of 2 give a view height of 10, so the size
        // becomes 5.
        var newSize = bounds.x / myCamera.aspect;
        myCamera.orthographicSize = newSize / 2;

		if (fixPosBottom) {
			var _pos = myCamera.transform.position;
			// _y is the sprite's bottom edge. For example, a bottom of -6 and a size of 5 give
			// |−6| − 5 = 1, signed to -1, so the view spans -6 to 4.
			var _y = bgResize.transform.position.y - bounds.y/2;
			var y = Mathf.Abs (_y);
			y -= myCamera.orthographicSize;
			y *= Mathf.Sign(_y);
			myCamera.transform.position = new Vector3 (bgResize.transform.position.x, y, _pos.z);
		}
    }
}
