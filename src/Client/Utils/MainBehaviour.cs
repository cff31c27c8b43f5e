/*
 * Singleton that holds a MonoBehaviour for other code to use as the main entry object, defaulting
 * to itself.
 */
using UnityEngine;

namespace Client.Utils
{
    public class MainBehaviour : MonoSingleton<MainBehaviour>
    {
        //系统入口监听器
        private MonoBehaviour _mainMono = null;

        public override void initialize()
        {
            _mainMono = this;
        }

        /// <summary>
        /// 主入口监听器的GET/SET由外部初始化
        /// 主入口监听器必须继承UnityEngine.MonoBehaviour
        /// </summary>
        public MonoBehaviour MainMono
        {
            get
            {
                // Falls back to this component whenever no other is set, including after being set
                // to null.
                if (_mainMono == null)
                {
                    _mainMono = this;
                }
                return _mainMono;
            }
            set { _mainMono = value; }
        }
    }
}
