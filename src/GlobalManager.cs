/*
 * Makes sure an object named GlobalManager exists, instantiating it from the Resources prefab when
 * no object with that name is found.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{
    public static void Check()
    {
        GameObject go = GameObject.Find("GlobalManager");

        if(go == null)
        {
            GameObject global = Resources.Load("Prefabs/GlobalManager") as GameObject;
            global = Instantiate(global);
            global.name = "GlobalManager";
        }
    }
}
