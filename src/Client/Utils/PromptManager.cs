/*
 * Shows table-driven prompt windows. A prompt id is looked up in TablePrompt, its message and
 * button labels are resolved through LanguageCommon, and the row's MessageBox value picks a
 * one-button or two-button window. That window is opened through ApplicationUI and initialized
 * with the caller's callbacks. A missing row or an empty message is logged and nothing opens; a
 * MessageBox value that no branch handles opens nothing and logs nothing.
 */
using System;
using System.Collections;
using zalroVex.UI.Pad;
using Client.Utils;
using Client.TableConversion;
using Client.Language;

namespace Client.Utils
{
	/// <summary>
	/// 简易弹窗管理类
	/// </summary>
	public class PromptManager:Singleton<PromptManager>
	{		
		public delegate IEnumerator OnTimeCallBack (Object args);

		/// <summary>
		/// Button handlers return IEnumerator and are handed to the opened window together with the
		/// callBackArgs value given to ShowPrompt.
		/// </summary>
		public delegate IEnumerator OnMessageBoxButtonClick (Object args);

		public delegate IEnumerator OnChooseCallBack(int itemId, Object args);
		
		public void ShowPrompt(string format,params Object[] args)
		{			
		}
		
		public void ShowPrompt(int promptId,OnMessageBoxButtonClick clickOk,OnMessageBoxButtonClick clickCancel,Object callBackArgs, bool isNeedCloseBg)
		{
			MT_Data_Prompt promptElement = TableManager.GetInstance().TablePrompt.GetElement(promptId);
			if(promptElement == null)
			{
				LogManager.GetInstance().error("prompt == null   {0}",promptId);
				return;
			}
			string message = LanguageCommon.getStringMessage(promptElement.MessageInfo);
			if(string.IsNullOrEmpty(message))
			{
				LogManager.GetInstance().error("Prompt format is null  promptId = {0}   StringMessageId = {1}",promptId,promptElement.MessageInfo);
				return;
			}
			
			// A ShowTime that the table marks invalid is passed to the window as -1; any other
			// value is passed unchanged.
			float messageTime = TABLE.IsInvalid(promptElement.ShowTime)?-1:promptElement.ShowTime;
			
			// Only MessageBox value 2 is handled here. isNeedCloseBg fills the last
			// openWindowObject argument, which the other overload fixes per branch, and no format
			// args reach the window.
			if(promptElement.MessageBox == 2)
			{
				IP_MessageBox2Button box = ApplicationUI.GetInstance().openWindowObject<IP_MessageBox2Button>(WINDOWOBJECT_TYPE.MESSAGEBOX2BUTTON ,SHOW_EFFECT.ZOOM,true,isNeedCloseBg);
				box.initialize(messageTime,clickOk,clickCancel,callBackArgs,LanguageCommon.getStringMessage(promptElement.Button1Text),LanguageCommon.getStringMessage(promptElement.Button2Text),  message);
			}
		}
		
		public void ShowPrompt(int promptId,OnMessageBoxButtonClick clickOk,OnMessageBoxButtonClick clickCancel = null,Object callBackArgs = null,params Object[] args)
		{			
			MT_Data_Prompt promptElement = TableManager.GetInstance().TablePrompt.GetElement(promptId);
			if(promptElement == null)
			{
				LogManager.GetInstance().error("prompt == null   {0}",promptId);
				return;
			}
			string message = LanguageCommon.getStringMessage(promptElement.MessageInfo);
			if(string.IsNullOrEmpty(message))
			{
				LogManager.GetInstance().error("Prompt format is null  promptId = {0}   StringMessageId = {1}",promptId,promptElement.MessageInfo);
				return;
			}
			
			float messageTime = TABLE.IsInvalid(promptElement.ShowTime)?-1:promptElement.ShowTime;
			if(promptElement.MessageBox == 1)
			{
				// The two one-button calls differ only in the last two openWindowObject flags:
				// true,false when format args were passed, false,true when the array is empty, as
				// it is after a call with no extra arguments.
				if(args.Length>0)
				{
					IP_MessageBox1Button box = ApplicationUI.GetInstance().openWindowObject<IP_MessageBox1Button>(WINDOWOBJECT_TYPE.MESSAGEBOX1BUTTON,SHOW_EFFECT.ZOOM,true,false);
					box.initialize(messageTime,clickOk,clickCancel,callBackArgs,LanguageCommon.getStringMessage(promptElement.Button1Text), message,args);
				}
				else
				{
					IP_MessageBox1Button box = ApplicationUI.GetInstance().openWindowObject<IP_MessageBox1Button>(WINDOWOBJECT_TYPE.MESSAGEBOX1BUTTON,SHOW_EFFECT.ZOOM,false,true);
					box.initialize(messageTime,clickOk,clickCancel,callBackArgs,LanguageCommon.getStringMessage(promptElement.Button1Text), message,args);
				}
			}
			else if(promptElement.MessageBox == 2)
			{
				IP_MessageBox2Button box = ApplicationUI.GetInstance().openWindowObject<IP_MessageBox2Button>(WINDOWOBJECT_TYPE.MESSAGEBOX2BUTTON,SHOW_EFFECT.ZOOM,true,true);
				box.initialize(messageTime,clickOk,clickCancel,callBackArgs,LanguageCommon.getStringMessage(promptElement.Button1Text), LanguageCommon.getStringMessage(promptElement.Button2Text), message,args);
			}
			else if(promptElement.MessageBox == 3)
			{
				IP_MessageBox2Button box = ApplicationUI.GetInstance().openWindowObject<IP_MessageBox2Button>(WINDOWOBJECT_TYPE.MESSAGEBOX2BUTTON,SHOW_EFFECT.ZOOM,true,true);
				box.initialize(messageTime,clickOk,clickCancel,callBackArgs,LanguageCommon.getStringMessage(promptElement.Button1Text), LanguageCommon.getStringMessage(promptElement.Button2Text), message,args);
			}
		}

		public void ShowPrompt(int promptId,params Object[] args)
		{				
			// The three nulls make this bind to the callback overload, which receives args
			// unchanged as its params array.
			ShowPrompt(promptId,null,null,null,args);
		}		
	}
}
