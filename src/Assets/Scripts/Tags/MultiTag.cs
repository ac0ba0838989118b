/*
 * Component holding a list of tags, with queries against one tag or a list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiTag : MonoBehaviour
{
    public List<Tags> Tags = new List<Tags>();

    public bool ContainsTag(Tags tag)
    {
        return Tags.Contains(tag);
    }

    public bool ContainsAnyTagInList(List<Tags> tags)
    {
        // True when any own tag is in tags; false when either list is empty.
        return Tags.Any(tags.Contains);
    }

    public IEnumerable<Tags> GetAnyTagInLists(List<Tags> tags)
    {
        return Tags.Where(tags.Contains);
    }
}
