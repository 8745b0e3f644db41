/*
 * Wraps one Revit transaction on a document behind start, commit and rollBack calls. The caller
 * starts it, ends it with commit or rollBack, and disposes it, for example through a using block.
 */
using System;

using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils.Utility
{
    /// <summary>
    /// This class wraps a Revit transaction of a document.
    /// </summary>
    internal class CTransaction : IDisposable
    {
        private Transaction m_transaction;

        public CTransaction(Document doc, string name)
        {
            m_transaction = new Transaction(doc, name);
        }
        public void start()
        {
            m_transaction.Start();
        }
        public void commit()
        {
            m_transaction.Commit();
        }
        public void rollBack()
        {
            m_transaction.RollBack();
        }
        public void Dispose()
        {
            m_transaction.Dispose();
        }
    }
}
