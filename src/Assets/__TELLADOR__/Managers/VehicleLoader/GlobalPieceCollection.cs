/*
 * Drives the loading, as one group, of every VehiclePiece field on a subclass, found by
 * reflection. Setup stores the completion callback, counts the non-null pieces and starts each one
 * loading. Each piece's callback decrements the count, and the stored callback fires when the
 * count reaches zero. An empty collection fires it at once. IsLoaded, GetPieceByName and Dispose
 * walk the fields again on every call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TellaDor.Exceptions;
using TellaDor.Services;
using UnityEngine;

namespace VehicleFactory
{
    [Serializable]
    public abstract class GlobalPieceCollection
    {
        /// <summary>
        /// DeclaredOnly, combined with walking up the base types, reads each class level once, so
        /// private fields of intermediate base classes are found too.
        /// </summary>
        private const BindingFlags PieceFieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private int piecesToLoad;
        private Action onLoaded;

        public void Setup(IGameObjectCreationService gameObjectCreationService, Action onLoaded)
        {
            this.onLoaded = onLoaded;
            List<VehiclePiece> pieces = GetPieces();
            // The count is set before any load starts, so a piece that calls back during this loop
            // still decrements the right total.
            piecesToLoad = pieces.Count;
            if (piecesToLoad == 0)
            {
                FireOnLoaded();
                return;
            }
            foreach (VehiclePiece piece in pieces)
            {
                piece.SetSpawnServiceAndLoad(gameObjectCreationService, OnPieceLoaded);
            }
        }

        public bool IsLoaded()
        {
            foreach (VehiclePiece piece in GetPieces())
            {
                if (!piece.IsLoaded())
                {
                    return false;
                }
            }
            return true;
        }

        public VehiclePiece GetPieceByName(string pieceName)
        {
            foreach (FieldInfo field in GetPieceFields())
            {
                // Matches the C# field name, not any name the piece holds. A matching field that
                // holds null is passed over and the search continues.
                if (field.Name == pieceName)
                {
                    var piece = (VehiclePiece)field.GetValue(this);
                    if (piece != null)
                    {
                        return piece;
                    }
                }
            }
            string message = $"Piece {pieceName} not found in the piece collection {GetType().Name}";
            Debug.LogError(message);
            throw new SMKException(SMKException.Errors.UnexpectedException, 4, message);
        }

        public void Dispose()
        {
            foreach (VehiclePiece piece in GetPieces())
            {
                piece.Dispose();
            }
        }

        private void OnPieceLoaded(VehiclePiece piece)
        {
            piecesToLoad--;
            if (piecesToLoad == 0)
            {
                FireOnLoaded();
            }
        }

        private void FireOnLoaded()
        {
            onLoaded?.Invoke();
        }

        private List<VehiclePiece> GetPieces()
        {
            var pieces = new List<VehiclePiece>();
            foreach (FieldInfo field in GetPieceFields())
            {
                var piece = (VehiclePiece)field.GetValue(this);
                if (piece != null)
                {
                    pieces.Add(piece);
                }
            }
            return pieces;
        }

        private IEnumerable<FieldInfo> GetPieceFields()
        {
            // Yields a type's own fields before its base's, and stops at GlobalPieceCollection
            // itself.
            for (Type type = GetType(); type != typeof(GlobalPieceCollection); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(PieceFieldFlags))
                {
                    // Only fields typed exactly as VehiclePiece count; fields of derived types or
                    // lists of pieces are ignored.
                    if (field.FieldType == typeof(VehiclePiece))
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}
