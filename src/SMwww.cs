using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Sends a GET with its query encrypted, or a POST of an SMWWWForm, decrypts the reply and hands it
/// to the target's method of the given name.
/// </summary>
[Serializable]
public class SMwww : MonoBehaviour
{
  public virtual void getWWW(string url, GameObject target, string methodName) => StartCoroutine(waitWWW(new WWW(SMUtil.encryptURL(url)), target, methodName));

  public virtual void postWWW(string url, SMWWWForm form, GameObject target, string methodName) => StartCoroutine(waitWWW(new WWW(url, form.form()), target, methodName));

  public virtual IEnumerator waitWWW(WWW www, GameObject target, string methodName)
  {
    yield return www;
    SMDebug.Log("[Result from Server] begin -----------------");
    // Stays empty on a network error, so the target then gets an empty reply.
    string msg = string.Empty;
    if (www.error != null)
    {
      SMDebug.Log(string.Format("Error = {0} url={1}", www.error, www.url));
    }
    else
    {
      SMAES aes = new SMAES();
      msg = aes.DecryptIf(www.text);
      if (msg != www.text)
      {
        SMDebug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("result enc:[", www.text), "]"));
        SMDebug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("result dec:[", msg), "]"));
      }
      else
      {
        SMDebug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition("result NOT encrypted: [", www.text), "]"));
      }
    }
    www.Dispose();
    SMDebug.Log("[Result from Server] end -----------------");
    target.SendMessage(methodName, msg);
  }
}
