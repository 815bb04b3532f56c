/*
 * Serializable cost entry pairing a Ressource with minimum and maximum integer amounts.
 */
using System;

[Serializable]
public class CostsRange {

    public Ressource ress;
    public int min;
    public int max;

    public CostsRange()
    {
    }

    public CostsRange(Ressource r, int mi, int ma)
    {
        ress = r;
        min = mi;
        max = ma;
    }
}
