/*
 * Shop menu type; all its behaviour comes from the Menu base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapShopMenu : Menu<IapShopMenu>
{
  
}
