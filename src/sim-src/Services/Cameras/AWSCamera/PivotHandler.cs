/*
 * Keeps the pivots found under local and remote roots and cycles through them by source, pivot
 * type and camera. Each (source, type, camera) key remembers its last pivot, so the PI and PO
 * cameras advance independently over the same list. The single-result NextPivot always advances
 * the PI camera.
 */
using System.Collections.Generic;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    public class PivotHandler
    {
        private const int PI = 0;
        private const int PO = 1;

        private readonly Dictionary<PIVOT_SOURCE, List<Pivot>> pivots = new Dictionary<PIVOT_SOURCE, List<Pivot>>
        {
            { PIVOT_SOURCE.LOCAL, new List<Pivot>() },
            { PIVOT_SOURCE.REMOTE, new List<Pivot>() }
        };

        private readonly Dictionary<(PIVOT_SOURCE, PIVOT_TYPE, int), Pivot> current = new Dictionary<(PIVOT_SOURCE, PIVOT_TYPE, int), Pivot>();

        public void AddPivots(GameObject root, PIVOT_SOURCE source)
        {
            foreach (var pivot in root.GetComponentsInChildren<Pivot>(true))
            {
                // Repeated calls on the same root add nothing twice; inactive children are
                // included through the true flag.
                if (!pivots[source].Contains(pivot))
                {
                    pivots[source].Add(pivot);
                }
            }
        }

        public Pivot NextPivot(PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            return Next(source, type, PI);
        }

        public void NextPivot(PIVOT_SOURCE source, PIVOT_TYPE type, APPLY_ON_CAMERA applyOnCamera, out List<Pivot> nextPivots)
        {
            // The list always has two entries, PI first and PO second; a camera that is not
            // selected gets null and keeps its position.
            nextPivots = new List<Pivot>
            {
                applyOnCamera != APPLY_ON_CAMERA.PO_CAMERA ? Next(source, type, PI) : null,
                applyOnCamera != APPLY_ON_CAMERA.PI_CAMERA ? Next(source, type, PO) : null
            };
        }

        public Pivot GetCurrentPIPivot(PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            return current.TryGetValue((source, type, PI), out var pivot) ? pivot : null;
        }

        public bool IsPivotInLocal(Pivot pivot)
        {
            return pivots[PIVOT_SOURCE.LOCAL].Contains(pivot);
        }

        public bool IsPivotInRemote(Pivot pivot)
        {
            return pivots[PIVOT_SOURCE.REMOTE].Contains(pivot);
        }

        private Pivot Next(PIVOT_SOURCE source, PIVOT_TYPE type, int camera)
        {
            // Destroyed pivots compare equal to null in Unity, so they are dropped before cycling.
            pivots[source].RemoveAll(p => p == null);
            var ofType = pivots[source].FindAll(p => p.IsUsedFor(type));
            if (ofType.Count == 0)
            {
                return null;
            }

            // With no remembered pivot, or one no longer in the list, IndexOf gives -1, so the
            // cycle starts at the first pivot. Example: three pivots with the current one at index
            // 2 gives (2+1)%3 = 0.
            current.TryGetValue((source, type, camera), out var at);
            var next = ofType[(ofType.IndexOf(at) + 1) % ofType.Count];
            current[(source, type, camera)] = next;
            return next;
        }
    }
}
