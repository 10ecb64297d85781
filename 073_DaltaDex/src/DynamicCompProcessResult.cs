/*
 * Serializable outcome of a comp update: the card, its resulting balance and the amount added.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class DynamicCompProcessResult
    {
        public string CardNumber;
        public double CardBalance;
        public double AmountAdded;
    }
}
