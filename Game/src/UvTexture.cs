/*
 * Adds to the material's main texture offset each frame while the flag is set, moving X by minus
 * its speed and Y by plus its speed. Becoming visible or invisible toggles the flag.
 */
using UnityEngine;

public class UvTexture : MonoBehaviour {
	private Material myMat;
	private bool visible;
	public float scrollSpeed_X = 0.5f;
	public float scrollSpeed_Y = 0.5f;
	// Use this for initialization
	void Start () {
		if (GetComponent<Renderer> ()) {
			myMat = GetComponent<Renderer>().material;//得到mesh（贴图）  
		}			
	}

	// Update is called once per frame
	void Update () {
		// Time.deltaTime makes the speed per second: at 0.5 over a 0.02 s frame the offset moves
		// 0.01.
		if (visible) {
			//两个UV都水平移动，不会造成贴图大小的变换只会使贴图循环  
			ScrollUv(-scrollSpeed_X * Time.deltaTime,scrollSpeed_Y * Time.deltaTime);//不断调用ScrollUv()方法  
		}	
	}
	void OnBecameVisible(){
		visible = true;
	}
	void OnBecameInvisible(){
		visible = false;
	}
	
	//ScrollUv的做用是滚动材质  
	public void ScrollUv(float valueX,float valueY){
		if (visible) {
			float offsetX = myMat.mainTextureOffset.x + valueX;
			float offsetY = myMat.mainTextureOffset.y + valueY;
			myMat.mainTextureOffset = new Vector2 (offsetX, offsetY);
		}
	}


}
