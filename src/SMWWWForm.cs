using System;
using UnityEngine;

/// <summary>
/// A WWWForm whose values travel encrypted under the current prm_key; the field names stay plain.
/// </summary>
[Serializable]
public class SMWWWForm
{
  private WWWForm m_form = new WWWForm();

  private SMAES m_aes = new SMAES();

  public virtual void AddField(string fieldName, string value) => m_form.AddField(fieldName, m_aes.Encrypt(value));

  public virtual WWWForm form() => m_form;
}
