/*
 * Handles box clicks. A box's name is an integer decoded into layer, column and row using
 * TourOrganiser's Ndimension, and the code reads and writes TourOrganiser's boxType and
 * isDestroyed grids. Clicking a free box selects it, and a second free box of the same type
 * destroys both, lowers BoxesLeft and adds a combo-scaled score. Clicking a blocked box shakes it
 * and costs a penalty.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PlayController : MonoBehaviour {
public TourOrganiser tourManager;
public GameObject smoke;
private GameObject lastChoosenBox=null;
public int ScoreForMatch;
public int penaltyForMiss;
public float BoosterMinTime;
public GameController gamecontroller;
public AudioManager audiomanager;
public GameObject[] bonuses;
private float T,lastInc=-100;
private int currentBoost=1;
	// Use this for initialization
	void Start () {}
	public bool verifyBoxes(GameObject Box1,GameObject Box2) {
		
		int value1=int.Parse(Box1.name);
		int value2=int.Parse(Box2.name);
		// With Ndimension 4 and name "27": r = 27%4 = 3, c = 6%4 = 2, l = 1%4 = 1, so the box's
		// type is boxType[1,2,3].
		int r1=value1%tourManager.Ndimension;
		int c1=(value1/tourManager.Ndimension)%tourManager.Ndimension;
		int l1=(value1/tourManager.Ndimension)/tourManager.Ndimension%tourManager.Ndimension;
		
		int r2=value2%tourManager.Ndimension;
		int c2=(value2/tourManager.Ndimension)%tourManager.Ndimension;
		int l2=(value2/tourManager.Ndimension)/tourManager.Ndimension%tourManager.Ndimension;
		return tourManager.boxType[l1,c1,r1]==tourManager.boxType[l2,c2,r2];
	}
	public void destroyBoxes(GameObject Box1,GameObject Box2) {
		turnOffOutlineEffect(Box1);
		turnOffOutlineEffect(Box2);
		int value1=int.Parse(Box1.name);
		int value2=int.Parse(Box2.name);
		int r1=value1%tourManager.Ndimension;
		int c1=(value1/tourManager.Ndimension)%tourManager.Ndimension;
		int l1=(value1/tourManager.Ndimension)/tourManager.Ndimension%tourManager.Ndimension;
		
		int r2=value2%tourManager.Ndimension;
		int c2=(value2/tourManager.Ndimension)%tourManager.Ndimension;
		int l2=(value2/tourManager.Ndimension)/tourManager.Ndimension%tourManager.Ndimension;
		
		// Marked destroyed at once, so validBox sees these slots as open before the objects are
		// gone 0.75 s later.
		tourManager.isDestroyed[l1,c1,r1]=true;
		tourManager.isDestroyed[l2,c2,r2]=true;
		
		Box1.GetComponent<Animator>().enabled=true;
		Box2.GetComponent<Animator>().enabled=true;
		Box1.GetComponent<Animator>().CrossFade("BoxDissapear",0);
		Box2.GetComponent<Animator>().CrossFade("BoxDissapear",0);
		// Disabling the colliders stops clicks on boxes that are still playing their disappear
		// animation.
		Box1.GetComponent<BoxCollider>().enabled=false;
		Box2.GetComponent<BoxCollider>().enabled=false;
		Destroy(Box1,0.75f);
		Destroy(Box2,0.75f);
		GameObject S1=Instantiate(smoke);
		S1.active=true;
		S1.transform.position=Box1.transform.position;
		GameObject S2=Instantiate(smoke);
		S2.active=true;
		S2.transform.position=Box2.transform.position;
		TourOrganiser.BoxesLeft-=2;
		inCreaseScore(Box2,ScoreForMatch);
		audiomanager.boxopens();

		// The level counts as passed once fewer than two boxes remain, so a single leftover box
		// also ends the level.
		if(TourOrganiser.BoxesLeft<2) {
		gamecontroller.LevelPassed();
			
		}
	}

	public void inCreaseScore(GameObject box,int val) {
		
		// lastInc starts at -100, so the first match falls outside the window unless
		// BoosterMinTime exceeds 100. Each quick match raises the multiplier up to 4: with val 10,
		// quick matches score 10, 20, 30, 40, and further quick matches at 4 also add 10 seconds.
		// This needs at least four bonuses.
		if(T-lastInc<BoosterMinTime) {
			if(currentBoost==4) {
					GameObject bonus=Instantiate(bonuses[currentBoost-1]);
					bonus.active=true;
					bonus.transform.position=box.transform.position;
					audiomanager.bonus();
					bonus.transform.position+=(Camera.main.transform.position-bonus.transform.position)/3;
					gamecontroller.time+=10;
					Destroy(bonus,1);
			}
			else {
		currentBoost=Mathf.Min(currentBoost+1,4);
		GameObject bonus=Instantiate(bonuses[currentBoost-2]);
		bonus.active=true;
		bonus.transform.position=box.transform.position;
		audiomanager.bonus();
		bonus.transform.position+=(Camera.main.transform.position-bonus.transform.position)/3;
		Destroy(bonus,1);
			}
		}
		else {
currentBoost=1;
		}
		GameController.score+=val*currentBoost;
		lastInc=T;
	}
	public void deCreaseScore(int val) {
		// Score never drops below 0.
		GameController.score=Mathf.Max(GameController.score-val,0);
		
	}
	public void shakeBox(GameObject Box) {
		audiomanager.boxChosen(false);
		Box.GetComponent<Animator>().enabled=true;
		Box.GetComponent<Animator>().CrossFade("BoxShaking",0);
		deCreaseScore(penaltyForMiss);
	}
	/// <summary>
	/// Returns 1 when a neighbour slot counts as open: a negative index, or a destroyed box.
	/// </summary>
	int boxCheck(int x,int y,int z){
		if (x<0 || z<0)
			return 1;
		if(tourManager.isDestroyed[x,y,z]==true)
			return 1;
		return 0;
	}
	public bool validBox(GameObject Box) {
		int value=int.Parse(Box.name);
		int r=value%tourManager.Ndimension;
		int c=(value/tourManager.Ndimension)%tourManager.Ndimension;
		int l=(value/tourManager.Ndimension)/tourManager.Ndimension%tourManager.Ndimension;
		
		// A box is free when at least two of its layer and row neighbours are open; columns are
		// not checked. A box at l=0, r=0 is free from the two negative neighbours alone.
		int ok=boxCheck(l-1,c,r)+boxCheck(l+1,c,r)+boxCheck(l,c,r+1)+boxCheck(l,c,r-1);
		return ok>=2;
	}
	public void turnOffOutlineEffect(GameObject Box) {
		Box.transform.Find("outline").gameObject.active=false;
	}
	public void turnOnOutlineEffect(GameObject Box) {
		Box.transform.Find("outline").gameObject.active=true;
	}
	public void BoxClicked(GameObject Box) {
		
		// Clicking the already-selected box again is ignored.
		if(lastChoosenBox!=null && (lastChoosenBox.name==Box.name))
			return;
		if(lastChoosenBox==null) {
			if(validBox(Box)) {
				lastChoosenBox=Box;
				turnOnOutlineEffect(Box);
				audiomanager.boxChosen(true);
			}
			else
				shakeBox(Box);
		}
		else {
			if(validBox(Box)) {
				audiomanager.boxChosen(true);
				turnOnOutlineEffect(Box);
				if(verifyBoxes(lastChoosenBox,Box)) {
					destroyBoxes(lastChoosenBox,Box);
					lastChoosenBox=null;
				}
				else {
					// A second free box that does not match replaces the selection.
					turnOffOutlineEffect(lastChoosenBox);
					lastChoosenBox=Box;
				}
			}
			else
				shakeBox(Box);
				
		}
		
		
	}
	void Update () {
		// T is the clock for combo timing; it follows timeScale, so paused time does not count.
		T+=Time.deltaTime;
		
	}
}
