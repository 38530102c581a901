/*
 * Popup data for the name entry popup. It adds a flag for the first-time prompt, which changes
 * what the popup logs.
 */
using System;
using System.Collections.Generic;

public class NameEnterPopupData : PopupData
{
  public bool isFirstTime;

  public NameEnterPopupData(bool isFirstTime, Action callback = null, List<object> quickParameters = null) : base(callback, quickParameters)
  {
    this.isFirstTime = isFirstTime;
  }
}
