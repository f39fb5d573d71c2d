/*
 * Fades this object's CanvasRenderer alpha between 0 and 1 as |sin(time × speed)|; with speed 1 it
 * returns to transparent about every 3.14 seconds.
 */
using UnityEngine;
public class UGUI_Animation : MonoBehaviour
{
	[SerializeField]
	private CanvasRenderer tmpUGUI;

	[SerializeField]
	public float speed = 1f;

	void Start()
	{
		tmpUGUI = gameObject.GetComponent<CanvasRenderer>();
	}

	void Update()
	{
		//UIは透明（Alpha=0）と不透明（Alpha=1）の間を往復するだけのアニメーション
		//CanvaRendererのAlpha値を0〜1の値の間で往復させる
		float alpha = Mathf.Abs(Mathf.Sin(Time.time * speed));

		//CanvasRendererのAlpha値に代入
		GetComponent<CanvasRenderer>().SetAlpha(alpha);
	}
}
