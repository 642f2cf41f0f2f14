/*
 * Starts the app facade, then builds a Model_DHCGame, whose base constructor registers its
 * listeners.
 */
using UnityEngine;
using LuaInterface;
using LuaFramework;

public class Main : MonoBehaviour
{
    void Start()
    {
        AppFacade.Instance.StartUp();
        new Model_DHCGame();
    }

    void Update()
    {
        
    }
}
