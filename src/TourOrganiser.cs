using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the cube of boxes for each level as children of this object. A box's name is its index
/// r + c*N + l*N*N; boxType and isDestroyed are indexed [l, c, r].
/// </summary>
public class TourOrganiser : MonoBehaviour {
	public static int BoxesLeft;
	public int Ndimension;
	public int[,,] boxType;
	public bool[,,] isDestroyed;
	// One prefab per box type.
	public GameObject[] boxes;

	public void runTour(int dimension,int erased,int types) {
		foreach (Transform box in transform)
			Destroy(box.gameObject);
		Ndimension=dimension;
		// One more place in each dimension: PlayController.boxCheck reads one past the upper end, and
		// those places count as open.
		boxType=new int[dimension+1,dimension+1,dimension+1];
		isDestroyed=new bool[dimension+1,dimension+1,dimension+1];
		for (int l=0;l<=dimension;l++)
			for (int c=0;c<=dimension;c++)
				for (int r=0;r<=dimension;r++)
					isDestroyed[l,c,r]=true;
		List<int> places=new List<int>();
		for (int i=0;i<dimension*dimension*dimension;i++)
			places.Add(i);
		for (int i=0;i<erased;i++)
			places.RemoveAt(Random.Range(0,places.Count));
		// Types go out in pairs, then are shuffled; an odd count leaves one box without a pair.
		int[] kinds=new int[places.Count];
		for (int i=0;i<kinds.Length;i++)
			kinds[i]=(i/2)%types;
		for (int i=kinds.Length-1;i>0;i--) {
			int j=Random.Range(0,i+1);
			int k=kinds[i];
			kinds[i]=kinds[j];
			kinds[j]=k;
		}
		Vector3 centre=new Vector3(dimension-1,dimension-1,dimension-1)/2;
		for (int i=0;i<places.Count;i++) {
			int r=places[i]%dimension;
			int c=(places[i]/dimension)%dimension;
			int l=places[i]/dimension/dimension;
			boxType[l,c,r]=kinds[i];
			isDestroyed[l,c,r]=false;
			GameObject box=Instantiate(boxes[kinds[i]]);
			box.active=true;
			box.name=places[i].ToString();
			box.transform.parent=transform;
			box.transform.position=transform.position+new Vector3(r,l,c)-centre;
		}
		BoxesLeft=places.Count;
	}
}
