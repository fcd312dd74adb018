using UnityEngine;

/// <summary>
/// EasySDK answers a paid purchase with a message to this object, naming the pay code.
/// </summary>
public class PurchaseReceiver : MonoBehaviour {

	void OnPurchaseSuccess(string payCode){
		if(payCode == "YOUR_PAYCODE_01"){
			FirstPresent._instance.GetPresent();
		}else if(payCode == "YOUR_PAYCODE_02"){
			PassPresent._instance.GetPresent();
		}else if(payCode == "YOUR_PAYCODE_03"){
			BuyKeyScreen._instance.BuyKeys(5);
		}else if(payCode == "YOUR_PAYCODE_04"){
			BuyKeyScreen._instance.BuyKeys(10);
		}else if(payCode == "YOUR_PAYCODE_05"){
			BuyKeyScreen._instance.BuyKeys(20);
		}
	}
}
