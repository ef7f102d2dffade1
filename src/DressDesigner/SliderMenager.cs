/*
 * Places evenly spaced markers along a slider when it starts. It clones the first child of
 * "Handlers" once per whole step of the slider. Each marker is anchored at an even fraction of the
 * slider's axis and sized from the handle.
 */
namespace DressDesigner{
	using UnityEngine;
	using UnityEngine.UI;

public class SliderMenager : MonoBehaviour {

	private Slider slider;

	/// <summary>
	/// The inspector limits the marker size factor to between 0.1 and 5 times the handle size.
	/// </summary>
	[Range(0.1f,5f)]
	public float sizeOfHolder = 0.1f;

	// Use this for initialization
	void Start () {
		RectTransform rect = (RectTransform)this.transform;
		float wid = rect.sizeDelta.x;
		float hei = rect.sizeDelta.y;
		slider = this.GetComponent<Slider>();
		// The loop runs from 0 through numOfHolders, so it makes maxValue markers. For maxValue 5:
		// numOfHolders is 4, the step p is 0.25, and markers sit at 0, 0.25, 0.5, 0.75 and 1.
		int numOfHolders = (int)slider.maxValue - 1;
		Transform holders = this.transform.Find("Handlers");
		Transform holder = holders.GetChild(0);
		RectTransform hand = (RectTransform)this.transform.Find("Handle Slide Area").Find("Handle");
		for (int i = 0; i <= numOfHolders; i++){
			GameObject marker = Instantiate(holder.gameObject);
			marker.SetActive(true);
			RectTransform rectNew = (RectTransform)marker.transform;
			marker.name = "Holder_"+ i.ToString();
			marker.transform.SetParent(holders);
			marker.transform.localScale = new Vector3(1f,1f,1f);
			float p  = 1f/numOfHolders;
			float s;
			if ((slider.direction == Slider.Direction.BottomToTop) || (slider.direction == Slider.Direction.TopToBottom)) {
				
				// Vertical sliders spread the markers along y at full width, while horizontal ones
				// spread them along x at full height.
				rectNew.anchorMin = new Vector2(0,i*p);
				rectNew.anchorMax = new Vector2(1,i*p);
				s = hand.sizeDelta.y * sizeOfHolder; 				
			}
			else{
				rectNew.anchorMin = new Vector2(i*p,0);
				rectNew.anchorMax = new Vector2(i*p,1);
				s = hand.sizeDelta.x * sizeOfHolder;
			}

			rectNew.anchoredPosition = new Vector2(0,0);
			// Markers are square. For example, a handle 40 units tall with sizeOfHolder 0.5 gives
			// 20x20 markers on a vertical slider.
			rectNew.sizeDelta = new Vector2(s, s);
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
}
