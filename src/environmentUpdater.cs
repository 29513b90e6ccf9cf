/*
 * Fills one category panel with the environments whose env_category matches myCat. On Start it
 * finds the api_Environments component and builds the list, and each rebuild destroys the earlier
 * items first. Each match gets an instance of the environment prefab under panelList. Its id,
 * name, description, category, bundle URL and thumbnail are copied in before updateEnvironment
 * runs.
 */
using LargeFileDownloader;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using Michsky.UI.Zone;

using UnityEngine.UI;


public class environmentUpdater : MonoBehaviour
{
    public api_Environments myEnvironments;
    /// <summary>
    /// categoriesLoader sets this right after Instantiate, before Start reads it in
    /// loadEnvironment.
    /// </summary>
    public int myCat;

    public GameObject environmentPrefab;

    public GameObject panelList;

    public GameObject mainUI;

    public List<GameObject> environmentObjects = new List<GameObject>();

    void Start()
    {
        // categoriesLoader does not assign this field on the panels it creates, so it is looked up
        // here.
        myEnvironments = FindObjectOfType<api_Environments>();
        loadEnvironment();
    }

    public void loadEnvironment()
    {
        foreach(GameObject o in environmentObjects)
        {
            Destroy(o);
        }
        environmentObjects.Clear();

        foreach (environmentParser e in myEnvironments.environments)
        {
            // For example, myCat 3 keeps only environments with env_category 3, and a category
            // with no matches leaves the panel empty.
            if(e.env_category == myCat)
            {
                GameObject newItem = Instantiate(environmentPrefab);
                environmentObjects.Add(newItem);
                newItem.transform.parent = panelList.transform;
                // Setting transform.parent keeps the world scale, so the local scale is reset to
                // 1.
                newItem.transform.localScale = new Vector3(1, 1, 1);

                newItem.GetComponent<singleEnvironmentUpdater>().mainUI = mainUI;
                newItem.GetComponent<singleEnvironmentUpdater>().env_id = e.id;
                newItem.GetComponent<singleEnvironmentUpdater>().env_name = e.name;
                newItem.GetComponent<singleEnvironmentUpdater>().env_description = e.description;
                newItem.GetComponent<singleEnvironmentUpdater>().env_category = e.env_category;
                newItem.GetComponent<singleEnvironmentUpdater>().env_asset_bundle_url = e.asset_bundle_url;
                newItem.GetComponent<singleEnvironmentUpdater>().thumbnail = e.thumbnail_image;

                newItem.GetComponent<singleEnvironmentUpdater>().updateEnvironment(e.name, e.description);
            }
        }
    }
}
