/*
 * Extension methods that reorganize a Transform's children. SortChildrens dispatches on
 * SortingType: Union regroups every descendant under new child GameObjects named after its cleaned
 * name, and ByName reorders direct children alphabetically; any other value does nothing.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class TransformExtension
{

    public static void SortChildrens(this Transform tform, SortingType sortingType)
    {
        switch (sortingType)
        {
            case SortingType.Union:
                UnionSorting(tform);
                break;
            case SortingType.ByName:
                SortingByName(tform);
                break;
        }
    }

    static void UnionSorting(Transform tform)
    {
        List<Transform> childrens = new List<Transform>();
        List<Transform> unionTransforms = new List<Transform>();
        // GetComponentsInChildren returns tform itself plus descendants at every depth, so tform
        // is removed to avoid parenting it under its own group.
        childrens.AddRange(tform.GetComponentsInChildren<Transform>());
        childrens.Remove(tform);

        for (int i = 0; i < childrens.Count; i++)
        {
            // Strips a bracketed number or word, then all spaces, e.g. "Rock (3)" becomes "Rock";
            // the child is renamed permanently.
            string pattern = @"[()]\d+[()]|[()]\w+[()]";
            Regex reg = new Regex(pattern);

            if (reg.IsMatch(childrens[i].name))
            {
                childrens[i].name = System.Text.RegularExpressions.Regex.Replace(childrens[i].name, pattern, string.Empty).Replace(" ", string.Empty);
            }

            // Only groups created in this call are searched, so an existing child already named
            // "Rock" still gets a new group.
            Transform unionTransform = unionTransforms.Find(x => x.name == childrens[i].name);

            if (unionTransform == null)
            {
                unionTransform = new GameObject(childrens[i].name).transform;
                unionTransform.SetParent(tform);
                unionTransforms.Add(unionTransform);
            }

            childrens[i].SetParent(unionTransform);
        }
    }

    static void SortingByName(Transform tform)
    {
        List<Transform> childrens = new List<Transform>();
        foreach (Transform child in tform)
        {
            childrens.Add(child);
        }
        childrens.Sort((a, b) => string.Compare(a.name, b.name));
        foreach (Transform child in childrens)
        {
            // Moving each child to the end in sorted order leaves the siblings in that order.
            child.SetAsLastSibling();
        }
    }
}
