/*
 * Android bridge and utility singleton: it passes purchases, sharing, e-mail and permission checks
 * to the current Unity activity, runs GET and POST requests as coroutines, and offers AES, Base64,
 * hex and text helpers. Purchase and restore store one callback that PurchaseResultAndroid later
 * calls with a status and a Base64 receipt. Encrypt and Decrypt rebuild the cipher on every call
 * because each call clears it afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using AOT;

public class JRHelper : MonoBehaviour
{
  private static JRHelper _instance;
  public static string PURCHASE_TYPE_CONSUMABLE = "consumable";
  public static string PURCHASE_TYPE_NONCONSUMABLE = "non_consumable";

  private delegate void IntStringCallback(int i, string str);

  protected JRHelper()
  {
  }

  /// <summary>
  /// Finds an instance in the scene or creates one; only a created instance sets isLowMemory, which
  /// is true when system memory is under 900 MB.
  /// </summary>
  public static JRHelper Instance
  {
    get
    {
      if (!_instance)
      {
        _instance = FindObjectOfType(typeof(JRHelper)) as JRHelper;

        if (!_instance)
        {
          _instance = new GameObject("JRHelper").AddComponent(typeof(JRHelper)) as JRHelper;

          _instance.isLowMemory = SystemInfo.systemMemorySize < 900;
        }
      }
      return _instance;
    }
  }

  public Action<int, string> purchaseCallback;
  private string registPushTokenUrl;
  public bool isLowMemory = false;

  private AndroidJavaObject activity;

  /// <summary>
  /// Keeps this object across scene loads, fetches the current Android activity that every native
  /// call below goes through, and initializes the native helper with the public key.
  /// </summary>
  private void Awake()
  {
    DontDestroyOnLoad(gameObject);
    AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
    activity.Call("initHelperGoogle", Define.GooglePubkey);
  }

  public string OSVersion
  {
    get
    {
      return SystemInfo.operatingSystem;
    }
  }

  public string UserLocaleCountryCode
  {
    get
    {
      AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
      AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
      return locale.Call<string>("getCountry");
    }
  }


  /// <summary>
  /// Only stores the base URL; ResultOfRegisterRemoteNotification posts the token to it later.
  /// </summary>
  public void RegisterForRemoteNotification(string registUrl)
  {
    registPushTokenUrl = registUrl;
  }

  [MonoPInvokeCallback (typeof (IntStringCallback))]
  void ResultOfRegisterRemoteNotification(int status, string str)
  {
    // Status 1 means str holds a token; any other status just logs str.
    if (status == 1) {
      JSONObject packetJson = new JSONObject(JSONObject.Type.OBJECT);
      // The device id is lowercased with its hyphens removed; the whole packet is sent as Base64
      // of compact JSON in the noti_packet field.
      packetJson.AddField ("device_id", SystemInfo.deviceUniqueIdentifier.Replace ("-", string.Empty).ToLower ());
      packetJson.AddField ("token", str);
      packetJson.AddField ("bundle_id", Application.bundleIdentifier);
      packetJson.AddField ("device_os", SystemInfo.operatingSystem);

      WWWForm parameters = new WWWForm ();
      parameters.AddField ("noti_packet", Instance.EncodeBase64 (packetJson.Print (false)));
      Instance.POST (registPushTokenUrl + "/user/register_remote_notification_token", parameters, (WWW response) => {
        JSONObject json = new JSONObject(response.text);
        if (json.HasField ("result_packet")) {
          var resultPacket = json ["result_packet"];
          if (resultPacket ["status"].n == 0) {
            Debug.Log ("Reg Token OK");
          }
        }
      });
    } else {
      Debug.Log (str);
    }
  }

  /// <summary>
  /// Each call replaces purchaseCallback, so only the latest caller receives the next result.
  /// </summary>
  public void Purchase(string item, string purchaseType, Action<int, string> callback)
  {
    purchaseCallback = callback;
    activity.Call("purchase", item, purchaseType);
  }

  public void RestorePurchase(Action<int, string> callback)
  {
    purchaseCallback = callback;
    activity.Call("restorePurchase");
  }
  
  [MonoPInvokeCallback (typeof (IntStringCallback))]
  void PurchaseResultIOS(int status, string str)
  {
    Instance.purchaseCallback(status, str);
  }

  /// <summary>
  /// Parses the JSON result: status becomes the callback's int, and the receipt, if present, is
  /// re-serialized compactly and Base64-encoded, otherwise it stays empty.
  /// </summary>
  public void PurchaseResultAndroid(string data)
  {
    Debug.Log(data);

    var response = new JSONObject(data);

    if (response != null)
    {
      var status = (int)response["status"].n;
      var receipt = string.Empty;

      if (response.HasField("receipt"))
      {
        receipt = EncodeBase64(response["receipt"].Print(false));
      }

      Instance.purchaseCallback(status, receipt);
    }
    else
    {
      Instance.purchaseCallback(0, string.Empty);
    }
  }

  public Texture2D Capture(Camera camera, int width, int height)
  {
    // Renders the camera into a temporary texture with a 24-bit depth buffer and copies its pixels
    // while it is active, then unhooks and destroys it so the camera renders to the screen again.
    RenderTexture activeRenderTexture = new RenderTexture(width, height, 24);

    camera.targetTexture = activeRenderTexture;
    Texture2D cameraImage = new Texture2D(width, height, TextureFormat.ARGB32, false);
    camera.Render();

    RenderTexture.active = activeRenderTexture;
    cameraImage.ReadPixels(new Rect(0, 0, width, height), 0, 0);
    camera.targetTexture = null;
    RenderTexture.active = null;
    Destroy(activeRenderTexture);

    return cameraImage;
  }

  public void ShareNative(string text, Texture2D texture)
  {
    byte[] bytes = texture.EncodeToPNG();
    // The PNG always goes to the same file, so each share overwrites the previous image.
    string path = Application.persistentDataPath + "/image.png";

    File.WriteAllBytes(path, bytes);
    activity.Call("share", text, path);
  }

  public void CheckPicPermission(Action Yes, Action No)
  {
    // The Java permission requester is built on the UI thread; its listener proxy turns the
    // boolean result into a call to Yes or No.
    activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
      new AndroidJavaObject("com.norvevik.permissionchecker.PermissionRequester",
                                 activity, new PermissionListenerProxy(() => Yes(), () => No()));
    }));
  }

  sealed class PermissionListenerProxy : AndroidJavaProxy
  {
    Action Yes;
    Action No;

    public PermissionListenerProxy(Action Yes, Action No) : base("com.norvevik.permissionchecker.PermissionRequester$Listener")
    {
      this.Yes = Yes;
      this.No = No;
    }

    public void onComplete(bool res)
    {
      if (res)
        Yes();
      else
        No();

      Debug.Log("Permission status : " + res);
    }
  }

  public void PopEmailWindow(string subject, string body, string recipient)
  {
    activity.Call("popEmailWindow", subject, body, recipient);
  }

  /// <summary>
  /// Runs the request as a coroutine on Instance and hands the finished WWW to callback.
  /// </summary>
  public void GET(string url, Action<WWW> callback)
  {
    WWW www = new WWW(url);
    StartCoroutine(Instance.WaitForRequest(www, callback));
  }

  public void POST(string url, WWWForm form, Action<WWW> callback)
  {
    Debug.Log(url);
    Debug.Log(ByteToString(form.data));

    WWW www = new WWW(url, form);
    StartCoroutine(Instance.WaitForRequest(www, callback));
  }

  IEnumerator WaitForRequest(WWW www, Action<WWW> callback)
  {
    // Waits until the request completes; the callback gets the WWW whether or not it failed, so
    // callers must check it themselves.
    yield return www;

    callback(www);
  }


  /************************* Security ************************/
  private UTF8Encoding utf8Encoding;
  private RijndaelManaged rijndael;
  /// <summary>
  /// Builds AES with a 128-bit key and block, CBC mode and PKCS7 padding; key and IV are the UTF-8
  /// bytes of the two strings, so each must be 16 bytes long.
  /// </summary>
  public void CiphererInit()
  {
    string key = "YOUR_AES_KEY_16B";
    string vector = "fedcba9876543210";

    this.utf8Encoding = new UTF8Encoding();

    this.rijndael = new RijndaelManaged
    {
      // 모드
      Mode = CipherMode.CBC,
      // 패딩
      Padding = PaddingMode.PKCS7,
      // 블럭 및 키 사이즈
      KeySize = 128,
      BlockSize = 128,
      // 암호키 및 Vector Value
      Key = Encoding.UTF8.GetBytes(key), // 암호키
      IV = Encoding.UTF8.GetBytes(vector) // Vector Value
    };
  }

  /// <summary>
  /// Base64-encodes first and then encrypts, so the result is uppercase hex of the ciphertext of
  /// the Base64 text.
  /// </summary>
  public string EncryptParam(string text)
  {
    return Encrypt(EncodeBase64(text));
  }

  public string EncodeBase64(string text)
  {
    return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
  }

  public string DecodeBase64(string text)
  {
    return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(text));
  }

  /// <summary>
  /// Null text is treated as empty; PKCS7 always adds padding, so an empty input still gives 16
  /// bytes, or 32 hex characters. Any failure is logged and rethrown as ArgumentException.
  /// </summary>
  public string Encrypt(string text)
  {
    // Needed on every call because the finally block clears the cipher object.
    this.CiphererInit();

    byte[] cipherBytes = null;
    ICryptoTransform encryptor = null;

    if (text == null)
    {
      text = string.Empty;
    }
    try
    {
      cipherBytes = new byte[0];

      //ENCRYPT
      encryptor = this.rijndael.CreateEncryptor();
      byte[] plainText = this.utf8Encoding.GetBytes(text);
      cipherBytes = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);

    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogError(e.Message);
      throw new System.ArgumentException("text is not a valid string!(Encrypt)", "text");
    }
    finally
    {
      if (this.rijndael != null)
      {
        this.rijndael.Clear();
      }
    }

    return this.byte2Hex(cipherBytes);
  }

  /// <summary>
  /// Takes hex from Encrypt in either letter case; null or empty input throws before decrypting,
  /// and bad hex, a wrong key or bad padding all surface as ArgumentException.
  /// </summary>
  public string Decrypt(string text)
  {
    this.CiphererInit();

    byte[] plainBytes = null;
    ICryptoTransform decryptor = null;

    if (text == null || text == string.Empty)
    {
      throw new System.ArgumentException("text is not null.");
    }

    try
    {
      plainBytes = new byte[0];

      //  DECRYPT
      decryptor = this.rijndael.CreateDecryptor();

      byte[] cipherText = this.hex2Byte(text);
      plainBytes = decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length);
    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogError(e.Message);
      throw new System.ArgumentException("text is not a valid string!(Decrypt)", "text");
    }
    finally
    {
      if (this.rijndael != null)
      {
        this.rijndael.Clear();
      }
    }

    return this.utf8Encoding.GetString(plainBytes);
  }

  // 문자열을 바이트 배열로 변경해줌
  public byte[] hex2Byte(string hex)
  {
    // Parses each two-character pair that starts at an even index, so "0AFF" gives 0x0A, 0xFF; the
    // length must be even, or the last Substring throws.
    return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
  }

  // 바이트 배열을 문자열로 변경
  public string byte2Hex(byte[] bytes)
  {
    // Two uppercase digits per byte, so {10, 255} gives "0AFF"; null gives an empty string.
    string hex = string.Empty;

    if (bytes != null)
    {
      for (int i = 0; i < bytes.Length; i++)
      {
        hex += bytes[i].ToString("X2");
      }
    }

    return hex;
  }

  public string ByteToString(byte[] strByte)
  {
    return System.Text.Encoding.Default.GetString(strByte);
  }

  public byte[] StringToByte(string str)
  {
    return System.Text.Encoding.UTF8.GetBytes(str);
  }


  //----------숫자 증가하는 함수---------------------
  public IEnumerator IncreaseNumber(UnityEngine.UI.Text txt, long max, string format, long value = 0)
  {
    // Counts the label up to max, one step every 0.02 seconds, and each step starts a new
    // coroutine with the updated value.
    yield return new WaitForSeconds(0.02f);

    // If value has already reached max, the label shows max and the chain ends.
    if (value < max)
    {
      // The first ladder adds large steps while far from max, and the second ladder can add a
      // smaller step on top of it. From 0 to 50 the value climbs by 3 up to 42, then by 1 up to
      // 49, then snaps to 50.
      if (value + 10000000 < max) {
        value += 2222222;
      } else if (value + 1000000 < max) {
        value += 222222;
      } else if (value + 100000 < max) {
        value += 22222;
      } else if (value + 10000 < max) {
        value += 2222;
      }

      if (value + 1000 < max)
      {
        value += 222;
      }
      else if (value + 100 < max)
      {
        value += 22;
      }
      else if (value + 10 < max)
      {
        value += 3;
      }
      else if (value + 1 < max)
      {
        value += 1;
      }
      else
      {
        value = max;
      }

      txt.text = value.ToString(format);
      StartCoroutine(IncreaseNumber(txt, max, format, value));
    }
    else
    {
      txt.text = max.ToString(format);
    }
  }


  /************** non-ascii 처리 관련 **************/
  public string EncodeNonAsciiCharacters(string value)
  {
    StringBuilder sb = new StringBuilder();

    foreach (char c in value)
    {
      if (c > 127)
      {
        // This character is too big for ASCII
        sb.Append("\\u" + ((int)c).ToString("x4"));
      }
      else
      {
        sb.Append(c);
      }
    }
		
		return sb.ToString();
  }

  public string DecodeEncodedNonAsciiCharacters(string value)
  {
    // Inverse of EncodeNonAsciiCharacters: turns each backslash-u followed by four hex digits, in
    // either letter case, back into its character.
    return Regex.Replace(
      value,
      @"\\u(?<Value>[a-fA-F0-9]{4})",
      m =>
      {
        return ((char)int.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber)).ToString();
      });
  }

  /// <summary>
  /// Adds an English ordinal suffix; last two digits of 11 to 13 force th, so 21 gives 21st but 112
  /// gives 112th. Negative numbers always get th.
  /// </summary>
  public string ToRankString(int i)
  {
    int lastDigit = i % 10;
    if (i % 100 >= 11 && i % 100 <= 13)
      lastDigit = 0;

    switch (lastDigit) {
      case 1:
        return String.Format("{0}st", i);

      case 2:
        return String.Format("{0}nd", i);

      case 3:
        return String.Format("{0}rd", i);

      default:
        return String.Format("{0}th", i);
    }
  }
}
