/*
 * Editor helper that straightens a LineRenderer. It snaps each vertex's x and y to a neighbour's
 * when they are within matchRange, then rounds all coordinates to whole numbers.
 */
using UnityEngine;

public class SnapLineRenderTool : MonoBehaviour {

	public LineRenderer lineRenderer;
		//容忍範圍，若是差距在此範圍以內，就吸附
	public float matchRange = 2f;

			//抓取對齊
			public void Snap ()
			{
					for (int i = 0; i < lineRenderer.positionCount; ++i)
					{
						//取得第i個頂點
						Vector3 select = lineRenderer.GetPosition(i);
						float x = select.x;
						float y = select.y;
						float z = select.z;

						//先判斷上方，從上方開始
						if(i-1>=0){
							//取得上方線條的距離
							Vector3 before = lineRenderer.GetPosition(i-1);
							// Vertex i-1 was already rewritten in the previous pass, so its
							// snapped and rounded value is used; the next vertex is checked
							// afterwards and wins when both are in range. Example with range 2:
							// previous (0,0), current (1.5,5) and next (10,4.2) give x 0 and y
							// 4.2, so the vertex becomes (0,4).
							if(Mathf.Abs(x-before.x)<=matchRange){
																		x=before.x;
																	}
							if(Mathf.Abs(y-before.y)<=matchRange){
																		y=before.y;
																	}
						}//下方
						if(i+1<lineRenderer.positionCount){
							//取得下方線條的距離
							Vector3 next = lineRenderer.GetPosition(i+1);
							if(Mathf.Abs(x-next.x)<=matchRange){
																		x=next.x;
																	}
							if(Mathf.Abs(y-next.y)<=matchRange){
																		y=next.y;
																	}
						}


						// 將 xyz 四捨五入
						x = Mathf.RoundToInt(x);
						y = Mathf.RoundToInt(y);
						z = Mathf.RoundToInt(z);

						// 重新寫入第i個座標位置
						lineRenderer.SetPosition(i, new Vector3(x,y,z));
					}


			}
}
