/*
 * Payload classes carried by signals that ProjectInstaller declares; each stores only the values
 * its constructor receives.
 */
using UnityEngine;
using UnityEngine.Events;

public class NameEnterSignal
{
    public string Name;
    public bool IsFirstTime;

    public NameEnterSignal(string name ,bool isFirstTime)
    {
        Name = name;
        IsFirstTime = isFirstTime;
    }
}

public class PetNameEnterSignal
{
    public string PetName;

    public PetNameEnterSignal(string petName)
    {
        PetName = petName;
    }
}
