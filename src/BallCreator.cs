/*
 * Spawns ball prefabs after a delay and slides the newest ball toward a chosen spawn point.
 * CreateBallAfter queues a timer with a position. Each frame, Update asks every timer whether it
 * is done, and IsTimerDone spawns the ball before its entry is removed. UpdateBallPos changes the
 * target index and moves lastBall there over one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

public class BallCreator : MonoBehaviour
{
   /// <summary>
   /// Pending spawns: each timer maps to the position its ball will appear at, fixed when queued.
   /// </summary>
   private Dictionary<DefaulTimer,Vector3> _balls = new Dictionary<DefaulTimer, Vector3>();

   private List<Transform> ballSpawnPositions = new List<Transform>();

   public Transform ballSpawnsContainer;
   
   private int ballPosID;

   public GameObject ball;

   public float gravity = 9.8f;

   private GameObject lastBall;

   private GameObject ballHierarchy;

   public LineRenderer lineRenderer;


   private void Start()
   {
      Physics.gravity = new Vector3(0, -1 * gravity, 0);
      // Enumerating a Transform yields its direct children in order, so a child's list index is
      // the posID that selects it.
      foreach (Transform position in ballSpawnsContainer)
      {
         ballSpawnPositions.Add( position);
      }

      ballHierarchy = GameObject.Find("Player");
   }

   private void Update()
   {
      if (_balls.Count > 0)
      {
         // The filter spawns balls as it runs. ToList finishes it before any Remove, because
         // changing the dictionary during enumeration throws.
         var timerList = _balls
            .Where(valuePair => IsTimerDone(valuePair.Key,valuePair.Value))
            .Select(valuePair => valuePair.Key)
            .ToList();
         
         foreach (var timer in timerList)
         {
            _balls.Remove(timer);
         }
      }
   }

   
   public void UpdateBallPos(int posID)
   {
      if (posID >= 0 && posID < ballSpawnPositions.Count)
      {
         ballPosID = posID;

         if (lastBall != null)
         {
            StartCoroutine(ballMovement(1f));
         }
      }
   }

   
   private IEnumerator ballMovement(float time)
   {

      float elapsedTime = 0;

      while (elapsedTime < time)
      {
         if (lastBall == null)
         {
            yield break;
         }
         
         // Lerps from the current position each frame, so the ball eases in. With time 1 and 0.5
         // elapsed, it covers half the remaining gap. Each UpdateBallPos call starts another loop
         // on the same ball.
         lastBall.transform.position = Vector3.Lerp(lastBall.transform.position, ballSpawnPositions[ballPosID].position,
            (elapsedTime / time));
         elapsedTime += Time.deltaTime;
        
         yield return null;
      }
   }


   public void CreateBallAfter(float time)
   {
      // Reads the spawn point now, so the list must not be empty, and later index changes don't
      // affect this queued ball.
      _balls.Add(new DefaulTimer(Time.time,time), ballSpawnPositions[ballPosID].position);
   }

   public void CreateBallAfter(Vector3 pos, float time)
   {
      _balls.Add(new DefaulTimer(Time.time, time), pos);
   }

   bool IsTimerDone(DefaulTimer timer, Vector3 pos)
   {
      if (timer == null)
      {
         return false;
      }
      
      if (timer.isDone(Time.time))
      {
         CreateBall(pos);
         return true;
      }

      return false;
   }

   private void CreateBall(Vector3 pos)
   {
      // Replaces lastBall, so earlier balls are no longer moved.
      lastBall = Instantiate(ball, pos, Quaternion.identity);
      if (lastBall != null)
      {
         lastBall.GetComponent<ShootBall>().ballCreator = this;
         if (lineRenderer != null)
         {
            lastBall.GetComponent<ShootBall>().lineRenderer = lineRenderer;
         }

         if (ballHierarchy != null)
         {
            lastBall.transform.parent = ballHierarchy.transform;
         }
      }
   }
}
