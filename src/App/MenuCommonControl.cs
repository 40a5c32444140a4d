/*
 * Routes menu-wide UI requests (message, select, system, policy and inherit-code windows, copies
 * of shared buttons and frames, the sale icon, the magic-stone purchase screen and web views) from
 * static calls to one MenuCommon registered through SetInstance. Each call forwards to that
 * instance once it is set. Before that, or after null is set, void calls do nothing, task
 * factories return null and IsReady reports true, so callers must handle a null Task.
 */
using UnityEngine;
using SpriteStudio;
using AppSystem;

namespace App {
public static class MenuCommonControl {
  /// <summary>
  /// Replaces any earlier instance; passing null turns every later call back into a no-op.
  /// </summary>
  public static void SetInstance(MenuCommon instance) {
    s_m_Instance = instance;
  }

  /// <summary>
  /// With no instance registered there is nothing to wait for, so this reports ready instead of
  /// blocking a caller that polls it.
  /// </summary>
  public static bool IsReady() {
    if(s_m_Instance == null) {
      return true;
    }
    return s_m_Instance.IsReady();
  }

  public static void OpenWindow(string title, string bodyText, System.Action closeCallback) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.OpenWindow(title, bodyText, closeCallback);
  }

  public static void OpenSelectWindow(string title, string bodyText, System.Action<bool> closeCallback) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.OpenSelectWindow(title, bodyText, closeCallback);
  }

  public static void OpenSystemWindow(
      string title,
      string bodyText,
      System.Action closeCallback) {
    if(s_m_Instance == null) {
      return;
    }

    s_m_Instance.OpenSystemWindow(title, bodyText, closeCallback);
  }

  public static void OpenSystemSelectWindow(
      string title,
      string bodyText,
      System.Action<bool> closeCallback) {
    if(s_m_Instance == null) {
      return;
    }

    s_m_Instance.OpenSystemSelectWindow(title, bodyText, closeCallback);
  }

  public static void OpenUserPolicyWindow(
      string title,
      string bodyText,
      System.Action<bool> closeCallback) {
    if(s_m_Instance == null) {
      return;
    }

    s_m_Instance.OpenUserPolicyWindow(title, bodyText, closeCallback);
  }

  public static void OpenInheritCodeWindow(
      string title,
      string bodyText,
      System.Action<bool> closeCallback) {
    if(s_m_Instance == null) {
      return;
    }

    s_m_Instance.OpenInheritCodeWindow(title, bodyText, closeCallback);
  }

  public static void CloseWindow() {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.CloseWindow();
  }

  public static void CopyButton(SpriteStudio.Task dest, int iLayer, ECommonButtonType buttonType, SpriteStudio.TextManager textManager) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.CopyButton(dest, iLayer, buttonType, textManager);
  }

  /// <summary>
  /// Convenience overload that forwards with a null text manager, which the four-argument version
  /// passes through unchanged to the instance.
  /// </summary>
  public static void CopyButton(SpriteStudio.Task dest, int iLayer, ECommonButtonType buttonType) {
    CopyButton(dest, iLayer, buttonType, null);
  }

  /// <summary>
  /// Unlike CopyButton, the OK, sort and window copies always hand the instance a null third
  /// argument, so callers cannot supply one here.
  /// </summary>
  public static void CopyOkButton(SpriteStudio.Task dest, int iLayer) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.CopyOkButton(dest, iLayer, null);
  }

  public static void CopySortButton(SpriteStudio.Task dest, int iLayer) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.CopySortButton(dest, iLayer, null);
  }

  public static void CopyWindow(SpriteStudio.Task dest, int iLayer) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.CopyWindow(dest, iLayer, null);
  }

  public static Task GetPurchaseFrame(GameObject parentGameObject) {
    if(s_m_Instance == null) {
      return null;
    }
    return s_m_Instance.GetPurchaseFrame(parentGameObject);
  }

  // 魔法石購入画面の起動
  public static Task CreatePurchaseMagicStoneTask(int iTotalStone, System.Action<int> successCallback) {
    if(s_m_Instance == null) {
      return null;
    }
    return s_m_Instance.CreatePurchaseMagicStoneTask(iTotalStone, successCallback);
  }

  public static void CopySaleIcon(SpriteStudio.Task dest) {
    if(s_m_Instance == null) {
      return;
    }
    s_m_Instance.CopySaleIcon(dest);
  }

  /// <summary>
  /// messageCallback defaults to null and is forwarded as given; a null return means no instance is
  /// registered.
  /// </summary>
  public static Task CreateWebViewTask(string uri, WebViewMessageProcess messageCallback = null) {
    if(s_m_Instance == null) {
      return null;
    }
    return s_m_Instance.CreateWebViewTask(uri, messageCallback);
  }

  /// <summary>
  /// Single shared instance read by every method above; it starts null until SetInstance runs.
  /// </summary>
  private static MenuCommon s_m_Instance = null;
 }
}
