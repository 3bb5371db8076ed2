/*
 * Debug keys F1 to F4 each destroy every object in players and then start ChangeEquip with a clamp
 * value and a fixed set of four ids. F1 to F3 pass 3 and F4 passes 4. ChangeEquip yields once and
 * then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 public class HzTest : MonoBehaviour {
    List<GameObject> players = new List<GameObject>();
     // Use this for initialization
     void Start () {
     
     }
     // Update is called once per frame
     void Update () {
        
        if (Input.GetKeyDown(KeyCode.F1))
        {
            // Walks the list backward. Destroy is deferred to the end of the frame and does not
            // remove entries from the list.
            for (int i = players.Count - 1; i >= 0; i--)
            {
                Destroy(players[i]);//根据传递进去的obj进行删除操作                
            }
            int[] equips = new int[] { 30015, 30011, 30003, 30006 };
            // Runs as a coroutine, so it continues on a later frame, after the deferred Destroy
            // calls have taken effect.
            StartCoroutine(ChangeEquip(3, equips));
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            for (int i = players.Count - 1; i >= 0; i--)
            {
                Destroy(players[i]);//根据传递进去的obj进行删除操作                
            }
            int[] equips = new int[] { 30025, 30001, 30013, 30006 };
            StartCoroutine(ChangeEquip(3, equips));
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            for (int i = players.Count - 1; i >= 0; i--)
            {
                Destroy(players[i]);//根据传递进去的obj进行删除操作                
            }
            int[] equips = new int[] { 30075, 30001, 30013, 30016 };
            StartCoroutine(ChangeEquip(3, equips));
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            for (int i = players.Count - 1; i >= 0; i--)
            {
                Destroy(players[i]);//根据传递进去的obj进行删除操作                
            }
            int[] equips = new int[] { 40015, 40001, 40003, 40016 };
            StartCoroutine(ChangeEquip(4, equips));
        }       
     }

    /// <summary>
    /// 换衣服
    /// </summary>
    /// <param name="clamp"></param>
    /// <param name="models"></param>
    /// <returns></returns>
    IEnumerator ChangeEquip(int clamp, int[] models)
    {
        // Waits one frame and then finishes.
        yield return null;
    }
}
