/*
 * Tracks one delayed callback against either scaled game time or real time since startup, exposing
 * elapsed and remaining time, and starts the callback as a coroutine once update finds the
 * deadline passed.
 */
using UnityEngine;
using System.Collections;

namespace Client.Utils
{
	public class TimeCall
	{
		public int key;
		private float time;
		public float startTime;
		public float endTime;
		public OnTimeCallOver method;
		private System.Object args;
		private TIME_TYPE type;

		private float _speed;


		public TimeCall () {}

		public TimeCall (int _key, float _time, float _s, OnTimeCallOver _timeOverMethod, System.Object _args, TIME_TYPE _type)
		{
			key = _key;
			type = _type;
			_speed = _s;

			// A speed of zero or below is treated as 1; the duration is divided by speed, so 10
			// seconds at speed 2 ends 5 seconds after start.
			if (_speed <= 0) {
				_speed = 1f;
			}
			time = _time / _speed;
			startTime = (type == TIME_TYPE.GAME) ? Time.time : Time.realtimeSinceStartup;
			endTime = startTime + time;
			method = _timeOverMethod;
			args = _args;
		}

		public delegate IEnumerator OnTimeCallOver(System.Object args);

		public float lastTime{
			get{
				return (type == TIME_TYPE.GAME?Time.time:Time.realtimeSinceStartup) - startTime;
			}
		}

		public float superplusTime{
			get{
				return endTime - (type == TIME_TYPE.GAME?Time.time:Time.realtimeSinceStartup);
			}
		}

		public float lastPercent{
			get{
				return lastTime/time;
			}
		}

		public float surplusPercent{
			get {
				return superplusTime/time;
			}
		}

		public float speed{
			get{
				return _speed;
			}
			set{
				float o_scale = _speed;
				_speed = value;
				// Only the remaining time is rescaled: 4 seconds left at speed 1, then set to 2,
				// gives ratio 2 and 2 seconds left, so endTime moves 2 seconds earlier.
				float n_scale = _speed/o_scale;
				float lst_time = superplusTime;
				float n_time = (lst_time/n_scale);
				endTime += (n_time-lst_time);
			}
		}

		public bool update()
		{
			if (superplusTime <= 0) {
				Common.StartCoroutine(method(args));
				return true;
			}
			return false;
		}
	}
}
