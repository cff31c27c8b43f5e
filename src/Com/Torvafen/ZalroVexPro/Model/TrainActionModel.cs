/*
 * Keeps one range record per training object, holding its min/max bounds and current value, and
 * answers whether any or a given object is out of range. AddTrainObjectRange creates or overwrites
 * a record; UpdateTrainObjectRange only changes an existing one; SetCurrentValue ignores objects
 * without a record. Reset empties all records and sets position to Address, so ranges must be
 * added again before values are set.
 */
using Client.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.Torvafen.ZalroVexPro.Model
{
    public class TrainActionModel
	{
		//key 对象 , value 指定范围
		public Dictionary<TrainObjectState, TrainObjectRange> trainRangeCombines = new Dictionary<TrainObjectState, TrainObjectRange>();
		
		public TrainPositionState position;

		public TrainActionModel(){
		}
		/// <summary>
		/// 判断是否超出指定范围
		/// </summary>
		/// <returns><c>true</c>, if out range was ised, <c>false</c> otherwise.</returns>
		public bool IsOutRange(){
			// True if at least one record reports out of range; an empty dictionary gives false.
			return trainRangeCombines.Values.Any (r => r.IsOutRange);
		}
		/// <summary>
		/// 指定对象判断是否超出指定范围
		/// </summary>
		/// <returns><c>true</c>, if out range was ised, <c>false</c> otherwise.</returns>
		public bool IsOutRange(TrainObjectState state){
			if ( trainRangeCombines.ContainsKey (state) ){
				return trainRangeCombines [state].IsOutRange;
			}  


			// An object with no registered range is treated as within range.
			return false;
		}

		public TrainObjectRange GetRangeObject( TrainObjectState state ){
			if ( trainRangeCombines.ContainsKey (state) ) {
				return trainRangeCombines [state];	
			}

			// Callers must check for null, which marks an unregistered object.
			return null;

		}

		/// <summary>
		/// Adds the train object range.
		/// </summary>
		/// <param name="_obj">Object.</param>
		/// <param name="_minValue">Minimum value.</param>
		/// <param name="_maxValue">Max value.</param>
		public void AddTrainObjectRange( TrainObjectState _obj, float _minValue, float _maxValue){
			// Checking first avoids Add throwing on a duplicate key; an existing record keeps its
			// current value and only its bounds change.
			if (trainRangeCombines.ContainsKey (_obj) == false) {
			
				TrainObjectRange range = new TrainObjectRange ();
				range.trainObject = _obj;
				range.minValue = _minValue;
				range.maxValue = _maxValue;

				trainRangeCombines.Add (_obj, range);
			} else {
				trainRangeCombines [_obj].minValue = _minValue;
				trainRangeCombines [_obj].maxValue = _maxValue;
			}
		}

		public void UpdateTrainObjectRange( TrainObjectState _obj, float _minValue, float _maxValue){
			if (trainRangeCombines.ContainsKey (_obj)) {
				trainRangeCombines [_obj].minValue = _minValue;
				trainRangeCombines [_obj].maxValue = _maxValue;

			} else {
				
				// No record is created here, so unlike Add the bounds are lost.
				LogManager.Instance.error ("UpdateTrainObjectRange not ContainsKey: "+ _obj);
			}
				
		}

		public void Reset(){
			position = TrainPositionState.Address;
		
			trainRangeCombines.Clear ();
		}

		public void SetCurrentValue( float _value, TrainObjectState _obj){
			// Values for unregistered objects are dropped without logging.
			if (Contains (_obj)) {
				trainRangeCombines [_obj].currValue = _value;
			}
		}

		public bool Contains( TrainObjectState _obj){
			return trainRangeCombines.ContainsKey (_obj);
		}

	}
}
