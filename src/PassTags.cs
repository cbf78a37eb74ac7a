using UnityEngine;
[System.Serializable]
public class PassTags : MonoBehaviour
{
    public PassTags()
    {
    }

    public virtual void Start()
    {
        // This includes this object itself and only active children, so inactive children keep
        // their own tag.
        Component[] transforms = transform.GetComponentsInChildren(typeof(Transform));
        GameObject go = null;
        foreach (Component ATransform in transforms)
        {

            go = ATransform.gameObject;
            //If go has a gameobject and that gameobject is untagged, then it will fixed to the 
            //gameobject attached to the script. 
            if (go.tag == "Untagged") go.tag = gameObject.tag;

        }
         
    }

    public virtual void Main()
    {
    }

}
