/*
 * Lays out a row of crumbs centred on this object and lights one crumb at a time. init reuses the
 * assigned crumb as the first entry and clones it for the others, 75 units apart. setIndex dims
 * the crumb that is lit and lights another, so init must run first.
 */
using UnityEngine;

public class BreadCrumbs : MonoBehaviour
{
  public GameObject crumb;
  public bool flipIndexing;
  private Crumb[] crumbs;
  private int currentIndex;
  private int numCrumbs;
  private const int spaceBetweenCrumbs = 75;

  public void init(int numCrumbs)
  {
    currentIndex = 0;
    this.numCrumbs = numCrumbs;
    float firstX;
    // Even count, e.g. 4: halfPaired 1, paired 75, firstX -112, giving crumbs at -112, -37, 38 and
    // 113. Odd count, e.g. 3: firstX is -75, giving -75, 0 and 75. numCrumbs / 2 is already
    // integer division.
    if (numCrumbs % 2 == 0)
    {
      int crumbEdge = 37;
      int halfPaired = (numCrumbs / 2) - 1;
      int paired = halfPaired * spaceBetweenCrumbs;

      firstX = -(crumbEdge + paired);
    }
    else
      firstX = -(Mathf.FloorToInt(numCrumbs / 2) * spaceBetweenCrumbs);
    crumbs = new Crumb[numCrumbs];
    crumbs[0] = crumb.GetComponent<Crumb>();
    crumbs[0].setCrumbActive(true);
    crumbs[0].transform.parent = transform;
    crumbs[0].transform.localPosition = new Vector3(firstX, 0.0f, 0.0f);
    for (int index = 1; index < numCrumbs; ++index)
    {
      float offsetX = index * spaceBetweenCrumbs;
      crumbs[index] = (Instantiate(crumb) as GameObject).GetComponent<Crumb>();
      crumbs[index].setCrumbActive(false);
      crumbs[index].transform.parent = transform;
      crumbs[index].transform.localPosition = new Vector3(firstX + offsetX, 0.0f, 0.0f);
      crumbs[index].transform.localScale = crumb.transform.localScale;
    }
  }

  public void setIndex(int index)
  {
    crumbs[currentIndex].setCrumbActive(false);
    // flipIndexing mirrors the order, so with 5 crumbs index 0 lights crumb 4.
    currentIndex = flipIndexing ? numCrumbs - 1 - index : index;
    crumbs[currentIndex].setCrumbActive(true);
  }
}
