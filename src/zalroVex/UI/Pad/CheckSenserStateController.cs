/*
 * Runs a timed check that the sensors have connected after the serial port opens, then closes the
 * check-sensor window. Awake subscribes to the socket's port-open result and registers update with
 * the update manager under UPDATE_SPACE.SECOND. Start initializes the sensors, and if the sensor
 * manager already reports Connect it calls ConnectSenser; a PortOpened result also calls it.
 * ConnectSenser shows a progress window and starts a coroutine that sets isCheckSensorState one
 * second later. While that flag is set, update spends one unit of a shared poll budget on each
 * call. It ends the check either when all sensors report connected or when the budget runs out, in
 * which case it shows a prompt.
 */
using Client.Utils;
using UnityEngine;
using System.Collections;
using Com.Torvafen.PNLibrary;
using Com.Torvafen.PNSerialPort;

namespace zalroVex.UI.Pad
{
    public class CheckSenserStateController : MonoBehaviour, UpdateComponent
    {
        /// <summary>
        /// Static flag read when the sensors come up. When true, the help tips window is opened on
        /// its calibration page; when false, that window is closed. Nothing in this class sets it.
        /// </summary>
        public static bool isConnSuccessCabri = false;
        /// <summary>
        /// Poll budget for one check. update decrements before testing, and a timeout needs the
        /// counter below zero. Starting at 6, the seventh poll without every sensor connected ends
        /// the check.
        /// </summary>
        private const int sensorConnTimeLimit = 6;
        private bool isCheckSensorState = false;
        private int sensorConnTimeOut = sensorConnTimeLimit;
        /// <summary>
        /// Subscribing in Awake, before Start can call ConnectSenser, lets a port-open result
        /// raised during startup reach this controller. OnDestroy removes the handler so the
        /// singleton socket stops calling this object.
        /// </summary>
        void Awake()
        {
            MonoSingleton<PNSerialPortSocket>.Instance.OnPNSerialPortOpenResult += PNSerialPortOpenResult;
            // Registration stays active for the controller's life; update does nothing unless
            // isCheckSensorState is set.
            Singleton<UpdateComponentManager>.Instance.addAlwayUpdateComponet(this, UPDATE_SPACE.SECOND);

        }
        void Start()
        {
            PNLibManager.initForSensors();
            MonoSingleton<SenserManager>.Instance.ClearSenserState();
            MonoSingleton<SenserManager>.Instance.StartSensors(MonoSingleton<SenserManager>.Instance.currentSenserAxisMode);
            if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
            {
                ConnectSenser();
            }    

        }
        /// <summary>
        /// Acts only when the port is being scanned or the sensor manager already reports Connect.
        /// Calling it again while a check runs starts another coroutine, and the shared counter is
        /// not reset.
        /// </summary>
        private void ConnectSenser()
        {
            if (MonoSingleton<PNSerialPortSocket>.Instance.isScanningPort|| MonoSingleton<SenserManager>.Instance.currentConnectionStatus ==EnumConnectionStatus.Connect)
            {
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE,false, true);
               
                StartCoroutine(CountdownOver());    
            }
        }
        private void PNSerialPortOpenResult(object sender, SerialPortStatus data)
        {
            Debug.LogError("HelpTipsController  PNSerialPortOpenResult:" + data);
            // Only PortOpened starts a check. Any other status closes both the help tips and
            // check-sensor windows without polling.
            switch (data)
            {
                case SerialPortStatus.PortOpened:
                    ConnectSenser();
                    break;
                default:
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, false);            
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_CHECKSENSER, SHOW_EFFECT.ZOOM, true);
                    break;
            }
        }
        void OnDestroy()
        {
            MonoSingleton<PNSerialPortSocket>.Instance.OnPNSerialPortOpenResult -= PNSerialPortOpenResult;
        }
        /// <summary>
        /// Polling begins one second after ConnectSenser, so the poll budget starts counting only
        /// from then.
        /// </summary>
        IEnumerator CountdownOver()
        {

            yield return new WaitForSeconds(1f);
            isCheckSensorState = true;
        }
        public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
        {
            if (isCheckSensorState)//进入状态检测
            {
                sensorConnTimeOut--;
                // Success stops polling and refills the budget to 6 for the next check. The
                // check-sensor window closes on both success and timeout.
                if (MonoSingleton<SenserManager>.Instance.isAllSensorConnected(false, 0.1f, PNLibManager.sensorFilter))
                {
                    isCheckSensorState = false;
                    sensorConnTimeOut = sensorConnTimeLimit;
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE);
                    if (isConnSuccessCabri)
                    {
                        HelpTipsController helpTipsController = Singleton<ApplicationUI>.Instance.openWindowObject<HelpTipsController>(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
                        helpTipsController.RefreshUI(TipsTypeEnum.Calibration);
                   }
                    else
                    {
                        Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
                    }
                   
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_CHECKSENSER, SHOW_EFFECT.ZOOM, true);
                    return;
                }
                else if (sensorConnTimeOut < 0)
                {


                    isCheckSensorState = false;
                    // The timeout path refills the counter to 10 rather than 6, so a later check
                    // allows eleven polls before it times out.
                    sensorConnTimeOut = 10;

                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE);
                    Singleton <PromptManager> .Instance.ShowPrompt(5055 );
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true);
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_CHECKSENSER, SHOW_EFFECT.ZOOM, true);
                    return;
                }
            }  
        }

    }
}
