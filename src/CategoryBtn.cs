/*
 * Hides a category toggle that is not interactable and keeps it hidden: Start records that state
 * in IsShow, and OnEnable turns the object off again whenever it is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryBtn : MonoBehaviour
{
    public string TypeName;
    [HideInInspector]
    public bool IsShow = true;

    void Start()
    {
        Toggle tgl = GetComponent<Toggle>();
        if (!tgl.interactable) //如果不可编辑
        {
            this.gameObject.SetActive(false);
            IsShow = false;
        }
    }

    void OnEnable()
    {
        // Start runs after the first OnEnable, so this check only takes effect on later
        // activations.
        if (!IsShow)
        {
            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
    }
}
