/*
 * Moves the player between two portals when an object tagged "Player" enters. EnterPortal grows
 * the portal, parks the player far away while it shrinks to zero, then picks the destination by
 * whether this object's name contains "Cauldron" and places the player there. It then fades the
 * screen to black, re-enables the camera, resets the portal to scale 3 and fades back.
 * GameplayManager.IsTransiting stays true until the screen is fully black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class NormedorPortal : MonoBehaviour
{
  public float ScaleMultiplier = 1;
  private Transform _playerTransform;
  /// <summary>
  /// Blocks a second entry while the transition runs; cleared after the portal has shrunk.
  /// </summary>
  private bool _enteredPortal;
  private Image _fadeScreen;


  void Awake()
  {
    // Requires an object tagged "Player" and one named "FadeScreen" carrying an Image.
    _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
  }

  private void OnTriggerEnter(Collider c)
  {
    if (c.tag == "Player" && _enteredPortal == false)
    {
      CollisionToEnterPortal();
    }
  }

  void CollisionToEnterPortal()
  {
    StartCoroutine(EnterPortal());
  }

  IEnumerator EnterPortal()
  {
    GameplayManager.IsTransiting = true;
    _enteredPortal = true;
    if (name.Contains("Cauldron"))
    {
      FindObjectOfType<CloudsManager>().StopEvaluationByTime(4f);
    }
    yield return new WaitForSeconds(.5f);
    float increasingTime = 0;
    // Closes a share deltaTime*10 of the gap to scale 15 each frame for 0.5 s of frame time; at 60
    // fps that is about 17% per frame, so 15 may not be reached.
    while (increasingTime < 0.5f)
    {
      Vector3 nextScale = Vector3.Lerp(transform.localScale, Vector3.one * 15, Time.deltaTime * 10);
      transform.localScale = nextScale;
      increasingTime += Time.deltaTime;
      yield return null;
    }
    // Disabled so the camera does not follow the player to the parking spot.
    FindObjectOfType<CameraBahaviour>().enabled = false;
    _playerTransform.position = Vector3.one * 5000;
    // Shrinks until x is at most 0.1, then snaps to zero.
    while (transform.localScale.x > .1f)
    {
      Vector3 nextScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10);
      transform.localScale = nextScale;
      yield return null;

    }
    transform.localScale = Vector3.zero;

    _enteredPortal = false;
    // A name containing "Cauldron" leads to the "NormedorPortalToNormalRooms" portal; any other
    // name leads to "NormedorPortalToCauldronRooms".
    if (name.Contains("Cauldron"))
    {
      SetCauldronRoom();
    }
    else
    {
      SetNormedorPortalRoom();
    }
    float alpha = 0;
    // Alpha rises by 2 per second, reaching black in about 0.5 s.
    while (alpha < 1)
    {
      alpha += Time.deltaTime * 2;
      _fadeScreen.color = new Color(0, 0, 0, alpha);
      yield return null;
    }

    GameplayManager.IsTransiting = false;
    FindObjectOfType<CameraBahaviour>().enabled = true;
    // Restores the portal to scale 3 for its next use.
    transform.localScale = Vector3.one * 3;

    // Holds black for one second, then fades out over about 0.5 s.
    yield return new WaitForSeconds(1);
    while (alpha > 0)
    {
      alpha -= Time.deltaTime * 2;
      _fadeScreen.color = new Color(0, 0, 0, alpha);
      yield return null;
    }
  }

  void SetCauldronRoom()
  {
    GameObject portal = GameObject.Find("NormedorPortalToNormalRooms");
    RoomManager normalRoom = portal.GetComponentInParent<RoomManager>();
    normalRoom.ToggleRoom(true);
    // Places the player 4 units opposite the portal's forward direction, so they appear behind it
    // rather than inside its trigger.
    Vector3 destination = portal.transform.position - portal.transform.forward * 4;
    _playerTransform.position = destination;

  }


  void SetNormedorPortalRoom()
  {
    GameObject portal = GameObject.Find("NormedorPortalToCauldronRooms");
    RoomManager normalRoom = portal.GetComponentInParent<RoomManager>();
    normalRoom.ToggleRoom(true);
    // Only this destination also switches on the room's paths.
    normalRoom.ToggleRoomPaths(true);
    Vector3 destination = portal.transform.position - portal.transform.forward * 4;
    _playerTransform.position = destination;
  }
}
