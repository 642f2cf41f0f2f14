using UnityEngine;
using LuaInterface;
using LuaFramework;

public class Main : MonoBehaviour
{
    void Start()
    {
        AppFacade.Instance.StartUp();
    }

    void Update()
    {
        
    }
}
