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
