namespace Siemens.Automation.TcGateway.Ui
{
    internal interface ITcCreateManager
    {
        /// <summary>
        /// This method is responsible for invoking create stratergy for new item creation.
        /// </summary>
        /// <param name="commandObject"></param>
        /// <param name="tcCachePath"></param>
        string CreateNewItem(object commandObject, string tcCachePath);

        /// <summary>
        /// These declare the operations a create manager exposes; none of the implementations are
        /// shown here.
        /// </summary>
        bool CreateNewVersion(object commandObject);

        bool CreateNewRevision(object commandObject);

        /// <summary>
        /// The check-out, check-in and cancel-check-out operations return nothing, unlike the
        /// strategies they drive.
        /// </summary>
        void ValidateAndCheckOut(object commandObject);

        void VaidateAndCheckIn(object commandObject);

        void ValidateAndCancelCheckOut(object commandObject);
    }
}
