/*
 * Declares a client that returns IvaPdoRecord items between a start and an end date, and a
 * PdoSource enum of five source kinds.
 */
using System;
using System.Collections.Generic;

namespace Priravo.Common.Iva
{
    public enum PdoSource
    {
        Iva,
        Brasario,
        FirePost,
        Research,
        System
    } 

    public interface IIvaClient
    {
        List<IvaPdoRecord> GetPdos(DateTime startDate, DateTime endDate);
    }
}
