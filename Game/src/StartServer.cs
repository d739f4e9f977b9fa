/*
 * Keeps one persistent object that runs a shared TcpHelper from Awake and handles order-check
 * results. On a Paid result, callback finds the order's product id in the saved pay list and
 * deletes the order. It then records the payment as price/100, refreshes and saves through
 * MainMenu, and shows a notice. Any other result marks the order with 1. getwifiip supplies the
 * address that Run receives.
 */
using UnityEngine;
using System.Net;

using System.Net.Sockets;

using JalmeVan;
using JalmeVan.Pay.CheckOrder;

public class StartServer : MonoBehaviour{



	public static TcpHelper tcpHelper = new TcpHelper();

	private MainMenu main = null;

	float timecounting = 0;

	void Awake(){

		GameObject.DontDestroyOnLoad (this.gameObject);
		
		tcpHelper.Run(8080,getwifiip());

	}

	void OnEnable(){

	}

	void Update(){


	}


	private void callback(CheckOrderResultInfo result){
		Debug.Log ("收到回调" + result.Status + "订单号"+result.Order);
		Global.UpdatePayStatus (result.Order,false);
		if (result.Status == ECheckOrderResultStatus.Paid) {
			Debug.Log("验证成功，发货: " + result.Order);
			string proid = string.Empty;
			// proid is read before DeletePayStr runs; if no saved entry matches, it stays empty.
			foreach(paystrInfo ss in Global.savedata.paystrList){
				if(ss.orderid == result.Order){
					proid = ss.propid;
					break;
				}
			}
			string itemtext = GameManager.GetItemByProID(proid);

			//删除这个订单List
			Global.DeletePayStr(result.Order);


			if (main == null) {
				main = GameObject.Find("MainMenu").GetComponent<MainMenu>();
			}


			float price = GameManager.GetPriceByPropID(proid);
			// The int cast truncates, so a price of 650 records 6.
			Global.savedata.AddPay((int)(price/100));
			
			if(!SOLVOMEX.Instance.IsInternalNetworkPlatform() && SOLVOMEX.Instance.SOLVOMEXPlatformName != "cyberTV" && Global.savedata.account.pay == (int)(price/100)){
				MainMenu.GetInstance().noticeunlocksave = true;
			}
			if(MainMenu.GetInstance().transform != null){
				MainMenu.GetInstance().RefreshSave(false);
				MainMenu.GetInstance().SaveGame();
			}



			main.NoticePay("补单成功"+itemtext);
		} else {
			Global.UpdatePayStr(result.Order,1);
			Debug.Log (string.Format("验证失败 {0} {1}", result.Status, (int)result.Status));
		}
		
	}

	#region 取IP
	/// <summary>
	/// 获取本机IPv4
	/// </summary>
	/// <returns></returns>
	public static string GetIP()
	{
		string hostName = Dns.GetHostName();   //获取本机名  
		IPHostEntry localhost = Dns.GetHostEntry(hostName);    //获取本机地址  
		IPAddress[] ips=localhost.AddressList;

		return ips[ips.Length-1].ToString();
	}

	public static string getwifiip(){
		return Network.player.ipAddress;
	}
	#endregion
}
