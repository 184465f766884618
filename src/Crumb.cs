/*
 * Lights or dims a crumb by toggling only its activeCrumb object.
 */
using UnityEngine;

public class Crumb : MonoBehaviour
{
  public GameObject activeCrumb;
  public GameObject inactiveCrumb;

  public void setCrumbActive(bool isActive) => activeCrumb.SetActive(isActive);
}
