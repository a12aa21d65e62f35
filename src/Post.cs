/*
 * Roadside posts placed at x = -8 or 8 and turned -90 or 90 degrees about y, so local left or
 * right both scroll toward world negative z. Past z = -10 a post returns to z = 90, hides, and
 * joins its side's pool.
 */
using UnityEngine;
using DG.Tweening;

public enum PostPos
{
	Left,
	Right,
}

public class Post : MonoBehaviour {
	private PostPos _postPos;
	
	private float offset;

	public MeshFilter _mesh;
	public Renderer _renderer;

	public GameObject _pointLight;

	private bool _isRunning;

	public void Init(PostPos postpos) {
		_postPos = postpos;

		float x = 8.0f;

		if( _postPos == PostPos.Left ) {
			transform.DOMoveX(-x, 0.0f);
		} else {
			transform.DOMoveX(x, 0.0f);
		}

		if( _postPos == PostPos.Left ) {
			transform.DORotate(new Vector3(0.0f, -90.0f), 0.0f);
		}
		else { 
			transform.DORotate(new Vector3(0.0f, 90.0f), 0.0f);
		}

		// Background types 12 and 13 turn the point light on.
		if( Global._backgroundType == 12 || Global._backgroundType == 13 ) { 
			_pointLight.SetActive(true);
		}

		gameObject.SetActive(true);
	}

	public void MovePost() {
		_isRunning = true;
	}
	
	public void StopPost() {
		_isRunning = false;
	}

	void Update() {
		
		if( !_isRunning ) {
			return;
		}

		if( _postPos == PostPos.Left ) {
			transform.Translate(Vector3.left * Global.ScrollSpeed * Global._screenSpeed * 5.0f * Time.deltaTime);
		}
		else { 
			transform.Translate(Vector3.right * Global.ScrollSpeed * Global._screenSpeed * 5.0f * Time.deltaTime);
		}

		if( transform.position.z < -10.0f ) {
			transform.position = new Vector3( transform.position.x, transform.position.y,  90.0f);
			gameObject.SetActive(false);

			if( _postPos == PostPos.Left ) {
				Global._moveLeftPosts.Add(this);

			}
			else { 
				Global._moveRightPosts.Add(this);
			}
		}
	}
}
