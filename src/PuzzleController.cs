/*
 * Builds and runs one drag-and-drop puzzle. init collects the children of three group objects,
 * shuffles the pieces and parks each on a placeholder. It then plays a tween intro that gathers
 * them at the pieces group. Only as many pieces as there are shown placeholders become grabbable;
 * the rest wait in hiddenPieces at zero scale. A piece that snaps raises completedPieces and calls
 * enableAllColliders, checkForWin and showNextItem. process ticks every piece, and release
 * destroys the placeholders, the pieces and this object.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PuzzleController : MonoBehaviour
{
	public CharacterAnimatorController animator;
	public List<PuzzleItemController> pieces { get; set; }
	public List<Transform> placeholders { get; set; }
	public List<Transform> showedPlaceholders { get; set; }
	public List<PuzzleItemController> hiddenPieces { get; set; }

	
	public GameObject piecesGroup;
	public GameObject placeholdersGroup;
	public GameObject showedPlaceholdersGroup;
	
	public GameObject completedPuzzle;
	public GameObject puzzle;
	public Transform frame;
	
	public Transform BG;
	
	public AudioClip soundNameStart;
	public AudioClip soundNameFinish;

	public List<Animator> environmentController;
	public List<Animator> environment;
	
	
	public List<AudioClip> BackgGroundAudio;

	public AdmobAd.AdLayout SmallBannerPosition;

	int nextItemIndex;
	/// <summary>
	/// Raised by each piece as it snaps and compared with pieces.Count in checkForWin.
	/// </summary>
	public int completedPieces { get; set; }
	
	public void RepositionSmallBanner(AdmobAd.AdLayout BannerAdPosition)
	{
		ManagerGoogle.Instance.RepositionBanner(BannerAdPosition);
	}
	
	/// <summary>
	/// Only unplaced pieces are toggled, so placed pieces keep their colliders off through pause
	/// and resume.
	/// </summary>
	public void pause()
	{
		foreach(PuzzleItemController piece in pieces)
		{
			if(!piece.isPlaced)
			{
				piece.GetComponent<Collider2D>().enabled = false;
			}
		}
	}
	
	public void resume()
	{
		foreach(PuzzleItemController piece in pieces)
		{
			if(!piece.isPlaced)
			{
				piece.GetComponent<Collider2D>().enabled = true;
			}
		}
	}
	
	public void init()
	{
		RepositionSmallBanner(SmallBannerPosition);
		pieces = new List<PuzzleItemController>();
		placeholders = new List<Transform>();
		showedPlaceholders = new List<Transform>();
		hiddenPieces = new List<PuzzleItemController>();
		completedPuzzle.SetActive(false);

		foreach(Transform placeholderObj in placeholdersGroup.transform)
		{
			placeholders.Add(placeholderObj);
		}
		foreach(Transform showedPlaceholderObj in showedPlaceholdersGroup.transform)
		{
			showedPlaceholders.Add(showedPlaceholderObj);
		}
		foreach(Transform pieceObj in piecesGroup.transform)
		{
			pieces.Add(pieceObj.GetComponent<PuzzleItemController>());
		}

		pieces = Utils.Shuffle(pieces);
		
		// Needs at least as many placeholders as pieces. Each piece is also pushed i*0.01 deeper
		// in z so no two share a depth; piece 3 moves by 0.03.
		for(int i = 0; i < pieces.Count; i++)
		{
			pieces[i].transform.parent = placeholders[i].transform;
			pieces[i].transform.position = new Vector3(pieces[i].transform.position.x,pieces[i].transform.position.y,pieces[i].transform.position.z+i*0.01f);
		}
		
		foreach(PuzzleItemController piece in pieces)
		{
			// Centres each piece on its placeholder but keeps the z offset. Colliders stay off
			// until the intro ends.
			piece.transform.localPosition = new Vector3(0, 0, piece.transform.localPosition.z);
			piece.GetComponent<Collider2D>().enabled = false;
		}

		for(int i = 0; i < pieces.Count; i++)
		{
			// A fresh copy per iteration is needed because the tween lambdas run later and must
			// each capture their own index, not the shared loop variable.
			int index = i;

			// For example, with 8 pieces and 5 shown placeholders, pieces 0–4 get a target and
			// pieces 5–7 are queued as hidden.
			if(index < showedPlaceholders.Count)
			{
				pieces[index].placeholder = showedPlaceholders[index];
			}
			else
			{
				hiddenPieces.Add(pieces[index]);
			}

			int j = index%showedPlaceholders.Count;

			PuzzleItemController it = pieces[index];
			
			// The intro waits 0.3 s, then grows the piece to 1.5 over 0.5 s with a random tilt of
			// up to 30 degrees whose sign comes from RandomSign. It then scales back, unrotates
			// and moves to the pieces group over 0.4 s, and finally grows to 1.5 again.
			it.transform.DOScale(new Vector3(1.5f,1.5f,1f),0.5f).SetDelay(0.3f).OnStart(()=>{
				it.transform.DORotate(new Vector3(0f, 0f, Random.Range(0, PlaygroundController.RandomSign() * 30)), 0.4f);
			}).OnComplete(()=>
			{
				it.transform.DOScale(Vector3.one,0.5f);
				it.transform.DORotate(Vector3.zero, 0.3f);
				// Reads the puzzle through PlaygroundController.Instance, so this must be the
				// level's active puzzle when the tween runs.
				it.transform.DOMove(new Vector3(PlaygroundController.Instance.puzzle.piecesGroup.transform.position.x,
				                                PlaygroundController.Instance.puzzle.piecesGroup.transform.position.y,
				                                it.transform.position.z),0.4f).OnComplete(()=>
				{
					it.transform.DOScale(new Vector3(1.5f,1.5f,1f),0.5f).OnComplete(()=>
					{
						
						// At the end of the intro, visible pieces become grabbable and hidden ones
						// shrink to zero until showNextItem grows them.
						if(index < showedPlaceholders.Count)
						{
							it.GetComponent<Collider2D>().enabled = true; 
						}
						else
						{
							it.transform.localScale = Vector2.zero; 
						}
					});
				});
			});
		}
		
		playLevelBg();
	}

	public void release()
	{
		// Pieces were reparented under these placeholders in init, so they go down with them. Both
		// characters then get "Game Over".
		foreach(Transform placeholder in placeholders)
		{
			Destroy(placeholder.gameObject);
		}
		placeholders.Clear();
		
		foreach(PuzzleItemController piece in pieces)
		{
			Destroy(piece.gameObject);
		}
		pieces.Clear();
		
		
		PlaygroundController.Instance.peppaController.animator.SetTrigger("Game Over");
		PlaygroundController.Instance.claraController.animator.SetTrigger("Game Over");

		Destroy(gameObject);
	}

	public void playLevelBg()
	{
		foreach(AudioClip Clip in BackgGroundAudio)
		{
			// Each clip loops on its own free LevelBG source, so several background tracks play
			// together.
			AudioController.PlayMusic(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.LevelBG),Clip,true);
		}
	}
	
	/// <summary>
	/// Called on touch-down so only the grabbed piece can take input. enableAllColliders undoes it
	/// but skips placed pieces.
	/// </summary>
	public void disableAllCollidersExept(PuzzleItemController piece)
	{
		foreach(PuzzleItemController item in pieces)
		{
			item.GetComponent<Collider2D>().enabled = false;
		}
		
		piece.GetComponent<Collider2D>().enabled = true;

	}
	
	public void enableAllColliders()
	{
		foreach(PuzzleItemController piece in pieces)
		{
			if(!piece.isPlaced)
			{
				piece.GetComponent<Collider2D>().enabled = true;
			}
		}
		
	}
	
	public void moveBG()
	{
		// Slides the background 50 units left over 7 s with an accelerating ease. The level
		// transition is scheduled 6 s after playback starts, just before the slide ends.
		BG.DOMoveX(BG.position.x - 50f, 7f).SetEase(Ease.InQuad).OnPlay(()=>
		{
			DOVirtual.DelayedCall(6f,()=>
			{
				// Only while this level still shows; back may have left it already.
				if(this != null)
					GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
			});
		})
		.OnComplete(()=>
		{
			PlaygroundController.Instance.claraController.animator.SetTrigger("Game Over");
			PlaygroundController.Instance.peppaController.animator.SetTrigger("Game Over");
		});
	}
	
	public void checkForWin()
	{
		// With 8 pieces, the 8th snap triggers win.
		if(completedPieces == pieces.Count)
		{
			PlaygroundController.Instance.win();
		}
	}
	
	/// <summary>
	/// Shows the next hidden piece where the intro left it at zero scale, so that it can be grabbed,
	/// in place of the piece just placed.
	/// </summary>
	public void showNextItem(PuzzleItemController item)
	{
		// The caller checks that hiddenPieces is not empty before calling.
		PuzzleItemController next = hiddenPieces[0];
		hiddenPieces.RemoveAt(0);
		// The revealed piece takes over the placed piece's target placeholder.
		next.placeholder = item.placeholder;
		next.transform.DOScale(new Vector3(1.5f,1.5f,1f),0.3f);
	}
	
	public void process()
	{
		foreach(PuzzleItemController piece in pieces)
		{
			piece.process();
		}
		
		// Lifting every finger drops all captures, so no piece keeps following a touch that left
		// its collider.
		if(Input.touchCount == 0)
		{
			foreach(PuzzleItemController piece in pieces)
			{
				piece.isCaptured = false;
			}
		}
	}
	
}
