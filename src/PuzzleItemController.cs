/*
 * Implements one draggable puzzle piece. OnTouchDown takes input focus, limits colliders to this
 * piece and raises its sorting order. While the piece is captured, process moves it under the
 * touch and tests for placement. A piece counts as placed when its local position, relative to the
 * parent that init attached it to, comes close enough to zero. OnTouchUp releases focus, brings
 * the piece to the front, clamps its height and returns it to the pieces group if it was dropped
 * near the pause button.
 */
using UnityEngine;

public class PuzzleItemController : InputBase
{
	
	public SpriteRenderer spriteRenderer { get; private set; }

	public bool isCaptured { get; set; }
	public bool isPlaced { get; private set; }
	
	public Transform placeholder;
	

	private float minDeviation = 0.7f;
	public static float lastZ = 0;

	

	private void chekForPlaced()
	{
		// Uses Manhattan distance: local (0.3, 0.3) sums to 0.6 and snaps, while (0.5, 0.3) sums
		// to 0.8 and does not.
		if(Mathf.Abs(transform.localPosition.x) + Mathf.Abs(transform.localPosition.y) < minDeviation)
		{
			isPlaced = true;
			transform.localPosition = new Vector3(0f, 0f, 0f);
			AudioController.PlayStream(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.Environment),PlaygroundController.Instance.constructionSounds[Random.Range(0,PlaygroundController.Instance.constructionSounds.Count)]);
			// The counter rises before checkForWin so that the last piece placed triggers the win.
			PlaygroundController.Instance.puzzle.completedPieces++;
			
			// Turning the collider off and clearing isCaptured stop further dragging of the placed
			// piece.
			GetComponent<Collider2D>().enabled = false;
			isCaptured = false;
			
			PlaygroundController.Instance.puzzle.enableAllColliders();
			
			spriteRenderer.sortingOrder = 0;

			PlaygroundController.Instance.puzzle.checkForWin();
			
			// A queued piece is revealed only while one remains.
			if(PlaygroundController.Instance.puzzle.hiddenPieces.Count != 0)
			{
					PlaygroundController.Instance.puzzle.showNextItem(this);
			}
		}
	}

	public void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	public override bool OnTouchDown(Vector2 point)
	{
		focus = true;
		InputManager.Instance.SetFocus(GetComponent<InputBase>());
		PlaygroundController.Instance.puzzle.disableAllCollidersExept(this);
		isCaptured = true;
		spriteRenderer.sortingOrder = 6;

		return true;
	}
	
	public override bool OnTouchUp(Vector2 point)
	{
		if(focus)
		{
			focus = false;
			InputManager.Instance.RemoveFocus(GetComponent<InputBase>());
			PlaygroundController.Instance.puzzle.enableAllColliders();
			isCaptured = false;

			// lastZ is static and shared by all pieces, so each release moves the dropped piece in
			// front of every earlier drop.
			lastZ -=0.001f; //to be on front
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,lastZ);

			// Keeps the piece in a vertical band: y of 3.8 or more becomes 3.5, and y of -4.5 or
			// less becomes -4.
			if(transform.position.y >= 3.8f)
			{
				transform.position = new Vector3(transform.position.x,3.5f,transform.position.z);
			}
			else if(transform.position.y <= -4.5f)
			{
				transform.position = new Vector3(transform.position.x,-4f,transform.position.z);
			}

			// A piece dropped within 1.5 units of the pause button goes back to the pieces group,
			// so it cannot cover the button.
			if(Vector3.Distance(transform.position,PlaygroundController.Instance.pauseButton.transform.position) < 1.5f)
			{
				transform.position = new Vector3(PlaygroundController.Instance.puzzle.piecesGroup.transform.position.x,
				                                 PlaygroundController.Instance.puzzle.piecesGroup.transform.position.y,
				                                 transform.position.z);
			}


			spriteRenderer.sortingOrder = 2;


		}
		return true;
	}
	
	public override bool OnTouchExit(Vector2 point)
	{
		isCaptured = false;
		
		return true;
	}
	
	public void process()
	{
		if(isCaptured)
		{
			transform.position = new Vector3(InputManager.Instance.GetTouchPosition().x,
			                                 InputManager.Instance.GetTouchPosition().y,
			                                 transform.position.z);
			
			chekForPlaced();
		}
	}
}
