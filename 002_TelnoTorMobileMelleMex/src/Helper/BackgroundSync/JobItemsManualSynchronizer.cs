/*
 * Saves job items one by one, counts the outcome of each save, then turns the counts into a
 * message for the user. The counts live on the synchronizer instance and are never reset. Calling
 * SaveItems twice on the same instance adds both runs into one message.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    class JobItemsManualSynchronizer : JobItemsSynchronizer
    {
        class SaveItemsResult
        {
            private int Skipped { get; set; }

            private int Inserted { get; set; }

            private int Updated { get; set; }

            private int Deleted { get; set; }

            private int OperationErrors { get; set; }

            /// <summary>
            /// This is true only when every counter is zero, for example after SaveItems got an
            /// empty list.
            /// </summary>
            private bool NoItems => Skipped == 0 && Inserted == 0 && Updated == 0 && Deleted == 0 && OperationErrors == 0;

            public void AddResult(SqlResult result)
            {
                // Results that match no case are ignored and leave every counter unchanged.
                switch (result)
                {
                    case SqlResult.Skip:
                        Skipped++;
                        break;
                    case SqlResult.Insert:
                        Inserted++;
                        break;
                    case SqlResult.Update:
                        Updated++;
                        break;
                    case SqlResult.Delete:
                        Deleted++;
                        break;
                    case SqlResult.OperationError:
                        OperationErrors++;
                        break;
                }
            }

            public string GenerateResultMessage()
            {
                if (!NoItems)
                {
                    // Only the insert and update counts appear in the text. With two inserts and
                    // one update, it is formatted with 2 and 1.
                    return string.Format(Texts.JobPartJobItemsSuccessfullyUpdated, Inserted, Updated);
                }

                return Texts.JobPartNoItemsToUpdate;
            }
        }

        private SaveItemsResult SaveResult { get; } = new SaveItemsResult();

        public string GenerateResultMessage()
        {
            return SaveResult.GenerateResultMessage();
        }

        public override async Task SaveItems(List<JobItemModel> items)
        {
            foreach (var item in items)
            {
                // Each returned result feeds the counts that GenerateResultMessage later reads.
                SqlResult result = await App.DataClient.SaveOrSkipNotifiable(item);
                
                SaveResult.AddResult(result);
            }
        }
    }
}
