/*
 * Serializable wrapper that holds a public array of integer indexes.
 */
using System;
[Serializable]
public class ArrayIndexes
{
    public int[] indexes;
}
