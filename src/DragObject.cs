/*
 * Clicking this object's collider makes it DrawerMain's current drag target.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{
		void OnMouseDown ()
		{
				DrawerMain.instance.DragTarget = gameObject;
		}


}
