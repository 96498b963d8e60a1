namespace TelnoTor.Mobile.MelleMex.Models
{
    using System;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;
    using TelnoTor.Mobile.MelleMex.Helpers;
    using TelnoTor.Mobile.MelleMex.Models.Enums;

    /// <summary>
    /// A payment taken on a job, as the payments page lists it and the payment signature signs
    /// it; kept on the device.
    /// </summary>
    public class JobPaymentModel : ISqlModel
    {
        public JobPaymentModel()
        {
        }

        /// <summary>
        /// A payment as the server records it: the check number is the payment number and the
        /// pay type id gives the payment type.
        /// </summary>
        public JobPaymentModel(JobPayment payment)
        {
            JobNo = payment.job_no;
            SeqNo = payment.seqno;
            Amount = payment.amt;
            PaymentNumber = payment.check_no;
            TransactionDate = payment.tran_date;
            PaymentType = PaymentHelper.GetPaymentTypeByPayTypeId(payment.paytype_id?.Trim() ?? string.Empty);
        }

        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        public int SeqNo { get; set; }

        public decimal Amount { get; set; }

        public string AccountNumber { get; set; }

        public string PaymentNumber { get; set; }

        public string CardHolderName { get; set; }

        public DateTime TransactionDate { get; set; }

        public PaymentTypes PaymentType { get; set; }

        /// <summary>
        /// Whether the payment signature is stored; worked out when the list is shown.
        /// </summary>
        [Ignore]
        public bool IsSigned { get; set; }
    }
}
