using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class TransactionUtilities
    {
        /// <summary>A started transaction of that name.</summary>
        public static Transaction Start(Document document, string name)
        {
            Transaction transaction = new Transaction(document, string.IsNullOrEmpty(name) ? "Transaction" : name);
            transaction.Start();
            return transaction;
        }

        /// <summary>
        /// A started transaction of that name when the document has none open (a modeless dialog's command); null when
        /// one is open already (a modal dialog's command runs in its caller's). Commit takes either.
        /// </summary>
        public static Transaction StartIfNone(Document document, string name)
        {
            return document.IsModifiable ? null : Start(document, name);
        }

        public static TransactionStatus GetStatus(Transaction transaction) => transaction.GetStatus();

        public static void Commit(Transaction transaction)
        {
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
            {
                transaction.Commit();
            }
        }

        /// <summary>Rolls back a started transaction; null or an ended one is left as it is.</summary>
        public static void RollBack(Transaction transaction)
        {
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
            {
                transaction.RollBack();
            }
        }
    }
}
