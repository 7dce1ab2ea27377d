namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// The signed-in user's context, set by the calling application.
    /// </summary>
    public static class Current
    {
        public static long? Inspectorate_Id { get; set; }

        public static bool IsMain { get; set; }

        public static byte RegionCode { get; set; }

        public static int InspectorateCode { get; set; }

        public static int WorkplaceCode { get; set; }
    }
}
