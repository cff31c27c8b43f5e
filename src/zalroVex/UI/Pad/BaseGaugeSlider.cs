/*
 * Declares a gauge slider component whose five methods are all empty virtuals, so an object of
 * exactly this type ignores every call. Its data and testGaugeObject fields are never assigned by
 * the code here.
 */
using Client.Utils;
using zalroVex.Data;
using zalroVex.Graph;
using UnityEngine;

namespace zalroVex.UI.Pad
{
    public class BaseGaugeSlider : MonoBehaviour
    {
        public MT_Data_TestGaugeIndex data;
        public TestGaugeObject testGaugeObject;

        public virtual void initUI(MT_Data_TestGaugeIndex data,bool isFirstPeople)
        {
        }
        public virtual void ShowGaugeInfo(TestGaugeObject _testGaugeObject) { }

        public virtual void clear()
        {
        }
        public virtual void clearPart()
        {
        }

        public virtual void UpdateValue(HitData _hitData) { }

        public virtual void UpdateValue(TestGaugeObject _testGaugeObject)
        {
        }
    }
}
