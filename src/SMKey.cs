using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Asks the server for a new prm_key; the reply is that key encrypted under the current one.
/// </summary>
[Serializable]
public class SMKey : MonoBehaviour
{
  public virtual void syncKey() => StartCoroutine(requestKey());

  public virtual IEnumerator requestKey()
  {
    WWW www = new WWW(RuntimeServices.op_Addition(SMServer.getPath(), "sync_key.php"));
    yield return www;
    if (www.error != null)
    {
      SMDebug.Log(string.Format("Error = {0} url={1}", www.error, www.url));
    }
    else
    {
      string key = new SMAES().DecryptIf(www.text);
      // A reply that is not encrypted under the current key is no key from the server; the old one stays.
      if (key != www.text)
      {
        SMAES.setKY(key);
        SMDebug.Log(RuntimeServices.op_Addition("new prm_key: ", key));
      }
      else
      {
        SMDebug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition("prm_key NOT encrypted, key kept: [", www.text), "]"));
      }
    }
    www.Dispose();
  }
}
