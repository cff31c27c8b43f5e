/*
 * Hands the assigned camera view UI to SettingControlProcess and forwards refresh requests to the
 * swing button UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using zalroVex.Data;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad {
    public class LeftActionUI : MonoBehaviour
    {
		public RectTransform offset;
		public CameraViewController cameraUI;
		public SwingButtonUI swingButtonUI;
        public GameObject backGround;
        void Awake()
        {
			MonoSingleton<SettingControlProcess>.Instance.cameraViewController = cameraUI;
        }

        void Start()
        {
			// Start runs after every Awake, so this restores cameraUI only if the setting is null
			// by then.
			if(MonoSingleton<SettingControlProcess>.Instance.cameraViewController == null)
			{
				MonoSingleton<SettingControlProcess>.Instance.cameraViewController = cameraUI;
			}

        }

        public void RefreshUI()
        {
			swingButtonUI.RefreshUI();

        }


		IEnumerator RefreshUI_impl()
        {
			yield break;
        }

    }
}
