/*
 * Poses one hand's joints from stored data. At Start it loads three poses for its side (init, grip
 * and test) from JSON text files and applies the init pose. SetJointEuler later switches poses by
 * copying each stored joint's local Euler angles onto the transform in jointList with the same
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using zalroVex;
using Client.Utils;
using Client.MiniJson.Extension;
using zalroVex.Data;
using System.IO;

/// <summary>
/// 控制使用者沒擊球的狀態
/// </summary>
public class PlayerHand : MonoBehaviour 
{
    public HandEnum handType;

    public HandMode handMode;

    public PlayerHandData initData;

    public PlayerHandData gripData;

    public PlayerHandData testData;

    public List<Transform> jointList = new List<Transform>();

    public void Start()
    {
        initData = LoadHandDataFile(handType == HandEnum.RightHand ? CommonVariable.RightHandInit : CommonVariable.LeftHandInit);
        gripData = LoadHandDataFile(handType == HandEnum.RightHand ? CommonVariable.RightHandGrip : CommonVariable.LeftHandGrip);
        testData = LoadHandDataFile(handType == HandEnum.RightHand ? CommonVariable.RightHandTest : CommonVariable.LeftHandTest);

        SetJointEuler(HandMode.Init);
    }

    /// <summary>
    /// 加载 HandData 檔案
    /// </summary>
    /// <returns></returns>
    PlayerHandData LoadHandDataFile(string loadFileName)
    {
        // If the file is missing, root stays null and is still passed to JsonHelper and the
        // PlayerHandData constructor. Those two decide what an absent file produces.
        string path = CommonVariable.HandConfigDataPath + "/" + loadFileName + ".txt";

        Dictionary<string, object> root = null;

        if (File.Exists(path))
        {
            root = FileHelper.ReadJsonFromFile(path) as Dictionary<string, object>; 
        }

        int versionNumber = JsonHelper.GetInteger(root, "DataVersionCode");
        PlayerHandData data = new PlayerHandData(root, versionNumber);

        return data;
    }


    public void SetJointEuler(HandMode _handMode)
    {
        // The mode is recorded before its data is chosen. Each of the three modes maps to the data
        // loaded for it in Start.
        handMode = _handMode;

        PlayerHandData playerHandData = null;

        if (handMode == HandMode.Init)
        {
            playerHandData = initData;
        }
        else if (handMode == HandMode.Grip)
        {
            playerHandData = gripData;
        }
        else if (handMode == HandMode.Test)
        {
            playerHandData = testData;
        }


        // Joints are matched by exact transform name, and the first match ends the inner search.
        // The two named hand root transforms are skipped, so they keep their current rotation
        // while every other matched joint is set.
        foreach (HandJointData jointData in playerHandData.jointDataList)
        {
            foreach (Transform joint in jointList)
            {
                if (joint.name.Equals(jointData.jointName))
                {
                    if (joint.name.Equals("Robot_LeftHand"))
                        continue;
                    if (joint.name.Equals("Robot_RightHand"))
                        continue;
                    joint.localEulerAngles = jointData.localEuler;
                    break;
                }
            }
        }
    }
}
