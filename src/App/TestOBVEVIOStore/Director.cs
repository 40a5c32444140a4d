/*
 * Debug scene for exercising an in-app purchase through OBVEVIO.StoreSystem. initialize hands the
 * store its product ID list, registers phase-change, purchase-success and purchase-complete
 * callbacks, and makes the store's GameObject active. From then on the store reports everything
 * through those callbacks, so exec is empty. The GUI shows the last reported phase and offers one
 * button that requests the single test product.
 */
using UnityEngine;
using OBVEVIO;

namespace App.TestOBVEVIOStore
{
    public class Director : SceneBase
    {

        protected override Define.ESceneKind getTransitionScene() { return Define.ESceneKind.TITLE; }

        protected override TemporaryData createTemporaryData() { return null; }

        protected override Scene.SpriteStudioMenu createRootMenu() { return null; }

        protected override void initialize()
        {
            setCallback(BehaviourObj.ECallbackType.ON_GUI, myOnDrawGUI);
            // OBVEVIO StoreSystemを初期化 登録しているアイテム以外を注文した時に
            //PurchaseSuceessに来ない時は登録しているアイテムかチェックするといいよ
            OBVEVIO.StoreSystem.instance.RequestInit(m_ProductIds);

            // OBVEVIO Storeのフェーズ変化を通知するメソッド登録
            OBVEVIO.StoreSystem.instance.SetCallbackPhaseChange(callbackOBVEVIOStorePhaseChange);

            //購入成功時に呼ばれるメソッド登録
            OBVEVIO.StoreSystem.instance.SetCallbackPurchaseSuccess(callbackOBVEVIOStorePurchaseSuccess);

            //OBVEVIO StoreSystemが購入完了した時操作できるようにする時は
            //ここをフックするといいよ
            OBVEVIO.StoreSystem.instance.SetCallbackPurchaseComplete(callbackOBVEVIOStorePurchaseComplete);

            //課金周り確認したいので画面表示（Active切り替え対策）。
            OBVEVIO.StoreSystem.instance.SetActiveGameObject(true);
        }

        //商品ID定義
        private enum EProductId
        {
            /// <summary>
            /// Members index m_ProductIds, so TEST_ITEM=0 selects "stone1" and MAX equals the array
            /// length of one; adding a product needs an enum member and an array entry at the same
            /// position.
            /// </summary>
            TEST_ITEM = 0, //テスト用
            MAX,
        }

        /// <summary>
        /// Passed whole to RequestInit, so these are the IDs the store is initialised with and may
        /// sell.
        /// </summary>
        string[] m_ProductIds = new string[] { "stone1" };
                                               

        protected override void exec()
        { }



        //======================================
        //	for OBVEVIOStore
        //======================================
        void callbackOBVEVIOStorePhaseChange(OBVEVIO.StoreSystem.EPhase phase)
        {
            // Stored for myOnDrawGUI to display; until the first callback the field holds the
            // enum's default value.
            m_ObvevioStoreStatus = phase;
            DebugLog.Print("OBVEVIOStore Phase  = " + m_ObvevioStoreStatus, DebugLog.ECategory.ALL);
        }

        void callbackOBVEVIOStorePurchaseSuccess(string productId)
        {
            DebugLog.Print("OBVEVIOStore PurchaseSuccess!! ProductId = " + productId, DebugLog.ECategory.ALL);
        }

        void callbackOBVEVIOStorePurchaseComplete()
        {
            DebugLog.Print("OBVEVIOStore PurchaseComplete!!", DebugLog.ECategory.ALL);
        }

        
        

        void myOnDrawGUI()
        {
            Rect aRect = new Rect(0, 0, 200, 0);

            aRect.y += 100;
            aRect.height = 100;
            GUI.Label(aRect, "OBVEVIO Store Status \n" + m_ObvevioStoreStatus);
            aRect.y += aRect.height;

            aRect.height = 100;
            if (GUI.Button(aRect, "Buy Coin100"))
            {
                // Presses while the store is busy are dropped, not queued.
                if (OBVEVIO.StoreSystem.instance.IsBusy() == false)
                {

                    OBVEVIO.StoreSystem.instance.RequestPurchase(m_ProductIds[(int)EProductId.TEST_ITEM]);
                }
            }
            aRect.y += aRect.height;
            
        }
        // === private =====================
         OBVEVIO.StoreSystem.EPhase m_ObvevioStoreStatus;
        

    }
}
