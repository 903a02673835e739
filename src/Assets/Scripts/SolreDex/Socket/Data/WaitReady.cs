/*
 * Empty serializable type that carries no fields at all.
 */
using System;

namespace SolreDex.Socket.Data
{
    [Serializable]
    public class WaitReady
    {
    }
}
