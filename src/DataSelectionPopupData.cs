/*
 * Carries what a data-selection popup needs: local and remote data sections keyed by name, a
 * vendor type, a selection kind, and the callbacks to run when the player chooses or cancels. The
 * constructor only stores these values. The name, callback and parameter list go to the base popup
 * data.
 */
using System;
using System.Collections.Generic;
using FluxCore.DataGenerator;
using VendorType = FluxCore.Social.SocialTypes.VendorType;

public class DataSelectionPopupData : PopupData
{
    public VendorType vt;
    public Dictionary<string, SerializableData> dataLocal;
    public Dictionary<string, SerializableData> dataRemote;
    public SelectionPopUpTypes type;

    public Action<bool> chooseFunction;
    public Action cancelFunction;
    public DataSelectionPopupData(string name, VendorType vt, Dictionary<string, SerializableData> dataLocal,
        Dictionary<string, SerializableData> dataRemote, SelectionPopUpTypes type, Action<bool> chooseFunction,
        Action cancelFunction, Action callback = null, List<object> quickParameters = null) : base(name, callback, quickParameters)
    {
        this.vt = vt;

        this.dataLocal = dataLocal;
        this.dataRemote = dataRemote;

        this.type = type;

        this.chooseFunction = chooseFunction;
        this.cancelFunction = cancelFunction;
    }
}
