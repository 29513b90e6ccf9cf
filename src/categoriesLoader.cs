/*
 * Rebuilds the category tabs from api_EnvironmentCategories data. Each call first destroys the
 * buttons and panels from the previous call and clears the three lists. It then makes one button
 * and one panel per category, in the array's order. The index c ties them together: a button's
 * localCount equals its panel's position in myCategoryPanelObjs, which MainPanelManager receives
 * with the buttons and titles before Init.
 */
using LargeFileDownloader;
using Michsky.UI.Zone;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class categoriesLoader : MonoBehaviour
{
    public api_EnvironmentCategories myCategories;

    public GameObject mouseTooltipObj;
    public TextMeshProUGUI mouseTitle;
    public TextMeshProUGUI mouseDescription;

    public MainPanelManager mainPanelManager;

    public GameObject newCategoryButton;

    public List<GameObject> myCategoryObjs = new List<GameObject>();
    
    public GameObject categoryPanelsParent;
    public GameObject newCategoryPanelPrefab;

    public List<GameObject> myCategoryPanelObjs = new List<GameObject>();
    public List<string> myCategoryTitles = new List<string>();

    public GameObject mainUI;
    public GameObject loadingUI;

    public void loadCategories()
    {
        foreach (GameObject o in myCategoryObjs)
        {
            Destroy(o);
        }
        foreach (GameObject i in myCategoryPanelObjs)
        {
            Destroy(i);
        }
        myCategoryObjs.Clear();
        myCategoryPanelObjs.Clear();
        myCategoryTitles.Clear();

        // c starts at -1 and is incremented before use, so the first category gets 0. For example,
        // three categories give 0, 1 and 2.
        int c = -1;
        foreach (environmentCatParser e in myCategories.environmentCats)
        {
            GameObject newItem = Instantiate(newCategoryButton);
            newItem.GetComponent<TooltipContent>().title = e.title;
            newItem.GetComponent<TooltipContent>().description = e.description;
            myCategoryObjs.Add(newItem);

            // All buttons share this loader's tooltip object and text fields, so only the title
            // and description differ per button.
            newItem.GetComponent<TooltipContent>().mouseTooltipObject = mouseTooltipObj;
            newItem.GetComponent<TooltipContent>().mouseTitle = mouseTitle;
            newItem.GetComponent<TooltipContent>().mouseDescription = mouseDescription;

            c++;
            newItem.GetComponent<categoryUpdater>().localCount = c;
            newItem.GetComponent<categoryUpdater>().mainPanelManager = mainPanelManager;
            newItem.transform.name = e.title;
            newItem.GetComponent<categoryUpdater>().thumbnail = e.icon;
            // Runs right after Instantiate, before the button's Start has subscribed to download
            // events.
            newItem.GetComponent<categoryUpdater>().downloadTexture();
            newItem.transform.parent = transform;
            // Assigning transform.parent keeps the world scale, so the local scale is reset to 1
            // to match the new parent.
            newItem.transform.localScale = new Vector3(1,1,1);
            
            GameObject newPanel = Instantiate(newCategoryPanelPrefab);
            newPanel.transform.name = e.title;
            myCategoryPanelObjs.Add(newPanel);
            newPanel.transform.parent = categoryPanelsParent.transform;
            newPanel.transform.localScale = new Vector3(1, 1, 1);

            myCategoryTitles.Add(e.title);
            newPanel.GetComponent<environmentUpdater>().mainUI = mainUI;
            // The panel keeps the category id, which environmentUpdater compares with each
            // environment's env_category to decide what it lists.
            newPanel.GetComponent<environmentUpdater>().myCat = e.id;

            // An offsetMax y of -100 puts the panel's top edge 100 units below its top anchor, and
            // an offsetMin of zero keeps the bottom-left corner on its anchors.
            newPanel.GetComponent<RectTransform>().transform.position = Vector3.zero;
            newPanel.GetComponent<RectTransform>().offsetMin = new Vector3(0,0);
            newPanel.GetComponent<RectTransform>().offsetMax = new Vector3(0, -100);

        }
        // Init runs last, after every button, panel and title exists in matching order.
        mainPanelManager.buttons = myCategoryObjs;
        mainPanelManager.panels = myCategoryPanelObjs;
        mainPanelManager.titles = myCategoryTitles;
        mainPanelManager.Init();
    }
}
