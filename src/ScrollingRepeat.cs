/*
 * Moves its own transform each frame while IsScrolling is true. When isLooping is set, it also
 * recycles its SpriteRenderer children: the leftmost one, once left of the camera and out of view,
 * jumps to the right edge of the last. The list is sorted by x once in Start, and each recycle
 * moves its head to the tail, keeping left-to-right order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScrollingRepeat : MonoBehaviour
{
	public float speed = 1.0f;
	public Vector2 direction = new Vector2(-1, 0);
	public bool isLooping = false;
	/// <summary>
	/// False by default, so nothing moves until another component sets it.
	/// </summary>
	public bool IsScrolling {get;set;}

	private List<SpriteRenderer> backgroundPart;
	[SerializeField] private Camera m_Camera;
	protected Vector3 movement;
	public void SetImage(Sprite sprite)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			var sr = t.GetComponent<SpriteRenderer>();
			if(sr != null)
			{
				sr.sprite = sprite;
			}
		}
	}
	void Start()
	{
		if (isLooping)
		{
			backgroundPart = new List<SpriteRenderer>();
			for(int i = 0; i < transform.childCount; i++)
			{
				var t = transform.GetChild(i);
				var sr = t.GetComponent<SpriteRenderer>();
				if(sr != null)
				{
					backgroundPart.Add(sr);
				}
			}
			backgroundPart = backgroundPart.OrderBy(t => t.transform.position.x).ToList();
		}
		if(m_Camera == null)
		{
			m_Camera = Camera.main;
		}
	}
	void Update()
	{
		if(!IsScrolling)
			return;
		// Movement is per second: speed 2 with direction (-1, 0) moves 2 units left each second
		// regardless of frame rate.
		movement = new Vector3(direction.x, direction.y, 0) * speed;
		movement *= Time.deltaTime;
		transform.Translate(movement);
		
		if(isLooping)
		{
			SpriteRenderer first = backgroundPart.FirstOrDefault();
			if(first != null)
			{
				if(first.transform.position.x < m_Camera.transform.position.x)
				{
					if(first.IsVisibleFrom(m_Camera) == false)
					{
						var last = backgroundPart.LastOrDefault();
						var lastPosition = last.transform.position;
						var lastWidth = last.bounds.max - last.bounds.min;
						// The tile lands one bounds-width past the last tile's position: a last
						// tile at x 10 with width 4 puts it at x 14.
						first.transform.position = new Vector3(lastPosition.x + lastWidth.x, first.transform.position.y, first.transform.position.z);
						backgroundPart.Remove(first);
						backgroundPart.Add(first);
					}
				}
			}
		}
	}
}
