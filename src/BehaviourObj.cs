/*
 * Forwards Unity's lifecycle messages to delegates held one per event slot, so code that is not a
 * MonoBehaviour can receive Start, Update, LateUpdate, enable, disable, destroy, GUI and
 * delayed-invoke calls. Callers register a delegate with SetCallback. Each message method calls
 * its slot only when the slot is not null.
 */
using UnityEngine;
using System;

public class BehaviourObj : MonoBehaviour {
	public enum ECallbackType {
		START = 0,
		UPDATE,
		LATE_UPDATE,
		ON_ENABLE,
		ON_DISABLE,
		ON_DESTROY,
		INVOKE,
		ON_GUI,

		TOTAL,
	}
	
	// コールバック
	private Action[] m_aCallback = new Action[(int)ECallbackType.TOTAL];

	// 初期化
	public void Awake() {
	}

	// 開始処理
	public void Start() {
		if(m_aCallback[(int)ECallbackType.START] != null)
			m_aCallback[(int)ECallbackType.START]();
	}

	// 毎フレーム処理
	public void Update() {
		if(m_aCallback[(int)ECallbackType.UPDATE] != null)
			m_aCallback[(int)ECallbackType.UPDATE]();
	}

	// 更新処理
	public void LateUpdate() {
		if(m_aCallback[(int)ECallbackType.LATE_UPDATE] != null)
			m_aCallback[(int)ECallbackType.LATE_UPDATE]();

	}

	// スクリプトインスタンスが有効になった時に呼ばれる
	public void OnEnable() {
		if(m_aCallback[(int)ECallbackType.ON_ENABLE] != null)
			m_aCallback[(int)ECallbackType.ON_ENABLE]();
	}

	// スクリプトインスタンスが無効になった時に呼ばれる
	public void OnDisable() {
		if(m_aCallback[(int)ECallbackType.ON_DISABLE] != null)
			m_aCallback[(int)ECallbackType.ON_DISABLE]();
	}

	// スクリプトインスタンスが破棄された時に呼ばれる
	public void OnDestroy() {
		if(m_aCallback[(int)ECallbackType.ON_DESTROY] != null)
			m_aCallback[(int)ECallbackType.ON_DESTROY]();
	}

	// GUI描画
	public void OnGUI() {
		if(m_aCallback[(int)ECallbackType.ON_GUI] != null)
			m_aCallback[(int)ECallbackType.ON_GUI]();
	}

	// 指定した秒後に起動関数の呼び出し
	public void Invoke(float fTime) {
		// Schedules the private invoke method by name through MonoBehaviour.Invoke, and that
		// method then runs the INVOKE slot after fTime seconds.
		Invoke("invoke", fTime);
	}

	// コールバック関数の登録
	public void SetCallback(ECallbackType callbackType, Action callback) {m_aCallback[(int)callbackType] = callback;}

	// 破棄しない
	public void Resident() {DontDestroyOnLoad(this);}

	// 起動
	private void invoke() {
		if(m_aCallback[(int)ECallbackType.INVOKE] != null)
			m_aCallback[(int)ECallbackType.INVOKE]();
	}
}
