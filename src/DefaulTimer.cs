/*
 * Keeps an end time equal to the start time plus the duration, recomputed whenever either changes;
 * callers supply the current time to isDone and timeFromStart.
 */
using UnityEngine;

public class DefaulTimer {
		private float _startTime;
		private float _time;
		private float _endTime;
		
		public float Time {
			get{return _time;}
			set{
				_time = value;
				calcEndTime();
			}
		}
		
		public float EndTime {
			get{return _endTime;}
		}
		
		public DefaulTimer(float startTime, float time){
			_startTime = startTime;
			_time = time;
			
			calcEndTime ();
		}
		
		private void calcEndTime(){
			_endTime = _startTime + _time;
		}
	
		public bool isDone(float currentTime){
			// The comparison is strict: a start of 2 and a duration of 3 give an end of 5, so
			// isDone(5) is false.
			return _endTime < currentTime;
		}
	
		public void reset(float newTime){
			_startTime = newTime;
			calcEndTime ();
		}
		
		public float timeFromStart(float time){
			return time-_startTime;
		}
		
}
