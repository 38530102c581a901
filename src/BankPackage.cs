/*
 * Bank package card that keeps all behavior of BankPackageBase unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankPackage : BankPackageBase
{
	
}
