/*
 * Spawns an obstacle above the player every two seconds and tints a background material by height.
 * Below height 351 it uses obstacles[3], records the last two spawn positions and may lay coins
 * along the line between them. Higher up it uses obstacles[4] and shows or hides that obstacle's
 * children according to a random id. The background fades toward blue below height 400 and toward
 * purple above it.
 */
using UnityEngine;

public class ObstacleSpanner : MonoBehaviour {

	public GameObject[] obstacles;
	public GameObject player;
	float timer;

	public GameObject Coin;
	public Material backMat;
	
	Color32 colBlue = new Color32(0,128,255,255);
	Color32 colPurple = new Color32(199,0,255,255);


	public GameObject miniCoins;

	/// <summary>
	/// The two most recent low-level spawn positions, where Vector3.zero means not yet recorded.
	/// The first spawn fills point1 and the second fills point2.
	/// </summary>
	Vector3 point1 = Vector3.zero, point2 = Vector3.zero;
	/// <summary>
	/// Six evenly spaced points from point1 toward point2. The last one lies five sixths of the way
	/// along, never on point2.
	/// </summary>
	Vector3[] plottingPoints = new Vector3[6];
	Vector3 incVal = Vector3.zero;

	// Use this for initialization
	void Start () {
		// Starts from black so that each frame's lerp fades it into the color for the current
		// height.
		backMat.color = Color.black;
	}
	
	// Update is called once per frame
	void Update () {


		if(player.transform.position.y < 400){
			// Moves 2.5% of the remaining distance each frame, so the speed of the fade depends on
			// the frame rate.
			backMat.color = Color.Lerp(backMat.color,colBlue,0.025f);
		}else{
			backMat.color = Color.Lerp(backMat.color,colPurple,0.025f);
		}

		timer += Time.deltaTime;
		if(timer > 2){
			// id is 0, 1 or 2, because the int Range excludes its upper bound.
			int id = UnityEngine.Random.Range(0,3);

			GameObject g;

			if(player.transform.position.y<351){
				g = Instantiate(obstacles[3],new Vector3(UnityEngine.Random.Range(-2.3f,2.3f), player.transform.position.y+40f, 0), Quaternion.Euler(0,0,0));

				int t = UnityEngine.Random.Range(0,5);

				if(point2 == Vector3.zero){
					if(point1 == Vector3.zero){
						point1 = g.transform.position;
					}
					if(point1!=g.transform.position){
						point2 = g.transform.position;
					}
				}else{
					// Once both points are set, each new position shifts point2 into point1, so
					// the pair always holds the last two distinct spawns.
					if(point2!=g.transform.position){
						point1 = point2;
						point2 = g.transform.position;
					}
				}
				if(point1!=Vector3.zero && point2 != Vector3.zero){
					// Example: point1 (0,100,0) and point2 (1.2,124,0) give incVal (0.2,4,0),
					// which places points at y 100, 104, 108, 112, 116 and 120.
					incVal = (point2-point1)/plottingPoints.Length;
					for(int i=0;i<plottingPoints.Length;i++){
						if(i==0){
							plottingPoints[i] = point1;
						}else{
							plottingPoints[i] = plottingPoints[i-1]+incVal;
						}
						// With t==0 (one chance in five) and id not 0, mini coins go on points 1
						// to 5. With id 0, a single Coin goes near point 1, shifted up to 1 unit
						// sideways.
						if(t==0 && i!=0 && id!=0){
							Instantiate(miniCoins,plottingPoints[i],Quaternion.Euler(0,0,0));
						}else if(i==1 && id==0){
							Instantiate(Coin,new Vector2(UnityEngine.Random.Range(plottingPoints[i].x-1,plottingPoints[i].x+1),plottingPoints[i].y),Quaternion.Euler(0,0,0));
						}
					}
				}

				// Child 2 starts hidden on every low-level obstacle.
				g.transform.GetChild(2).gameObject.SetActive(false);

			}else{
				g = Instantiate(obstacles[4],new Vector3(0, player.transform.position.y+35f, 0), Quaternion.Euler(0,0,0));
			}
			

			if(player.transform.position.y < 351){
				// With id 1 above height 150, children 0 and 1 move outward and the whole obstacle
				// shifts up to 1 unit sideways. With id 2 above height 200, the obstacle is
				// centred and plays MoveOne or MoveTwo at even odds.
				if(id==1){
					if(player.transform.position.y > 150){
						g.transform.GetChild(2).gameObject.SetActive(false);
						g.transform.GetChild(0).transform.position = new Vector3(UnityEngine.Random.Range(2,3) , g.transform.GetChild(0).transform.position.y, g.transform.GetChild(0).transform.position.z);
						g.transform.GetChild(1).transform.position = new Vector3(UnityEngine.Random.Range(-2,-3) , g.transform.GetChild(1).transform.position.y, g.transform.GetChild(1).transform.position.z);
						g.transform.position = new Vector3(UnityEngine.Random.Range(-1f,1f), g.transform.position.y, g.transform.position.z);
					}
				}else if(id==0){
					if(g!=null)
						if(player.transform.position.y > 450){
							g.transform.GetChild(2).gameObject.SetActive(true);
						}
				}else{
					
					if(g!=null)
						if(player.transform.position.y > 200){
							g.transform.position = new Vector3(0,g.transform.position.y,0);
							int m = UnityEngine.Random.Range(0,2);
							if(m==1){
								g.GetComponent<Animation>().Play("MoveOne");
							}else{
								g.GetComponent<Animation>().Play("MoveTwo");
							}
						}

					if(g!=null)
						if(player.transform.position.y > 350){
							g.transform.position = new Vector3(0,g.transform.position.y,0);
							g.transform.GetChild(0).transform.position = new Vector3(1 , g.transform.GetChild(0).transform.position.y, g.transform.GetChild(0).transform.position.z);
							g.transform.GetChild(1).transform.position = new Vector3(-1 , g.transform.GetChild(1).transform.position.y, g.transform.GetChild(1).transform.position.z);
							int m = UnityEngine.Random.Range(0,2);
							if(m==1){
								g.GetComponent<Animation>().Play("MoveOne");
							}else{
								g.GetComponent<Animation>().Play("MoveTwo");
							}
						}
				}
				
			}else if(id==1){
				g.transform.GetChild(0).gameObject.SetActive(false);
				Instantiate(Coin,new Vector3(g.transform.position.x+UnityEngine.Random.Range(-.5f,.5f), g.transform.position.y,0), Quaternion.Euler(0,0,0));
			}else if(id==0){
				g.transform.GetChild(1).gameObject.SetActive(false);
				g.transform.GetChild(2).gameObject.SetActive(false);
				g.transform.position = new Vector3(UnityEngine.Random.Range(-2.3f,2.3f), g.transform.position.y, 0);
			}else {
				g.transform.GetChild(0).gameObject.SetActive(false);
				g.transform.GetChild(1).gameObject.SetActive(false);
				g.transform.GetChild(2).gameObject.SetActive(false);
				g = Instantiate(obstacles[3],new Vector3(UnityEngine.Random.Range(-2.3f,2.3f), g.transform.position.y, 0), Quaternion.Euler(0,0,0));
				
			}

			// The timer is reset to 0 rather than reduced by 2, so any time past the threshold is
			// dropped.
			timer = 0;
		}
	}
}
