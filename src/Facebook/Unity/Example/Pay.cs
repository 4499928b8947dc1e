/*
 * Facebook SDK example menu that shows a product field and a button that calls FB.Canvas.Pay.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // Sends the "purchaseitem" action with quantity 1, leaves the optional arguments null
            // and routes the reply to HandleResult.
            FB.Canvas.Pay(payProduct, "purchaseitem", 1, null, null, null, null, null, this.HandleResult);
        }
    }
}
