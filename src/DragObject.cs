using UnityEngine;

public class DragObject : MonoBehaviour
{
			public DragObject ()
			{
			}
	
		void OnMouseDown ()
		{
				DrawerMain.instance.DragTarget = gameObject;
		}


}
