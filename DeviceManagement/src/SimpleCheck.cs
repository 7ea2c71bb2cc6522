namespace DeviceManagement
{
    //ds delegate methode for a simple check method.
    public delegate bool SimpleCheckHandler();

    //ds class that is derived from Check class. It implements a spezial delegate (without parameters) to check 
    //ds ...a simple property visibility (for example != Empty or > 0 etc)
    public class SimpleCheck : Check
    {
        /// <summary>
        /// The delegate takes no arguments, so it must capture the object it checks.
        /// </summary>
        public SimpleCheck(string propertyName, string brokenDescription, SimpleCheckHandler ruleDelegate) : base(propertyName, brokenDescription)
        {
            CheckDelegate = ruleDelegate;
        }

        //ds ruledelegate property for checking simple properties

        SimpleCheckHandler _ruleDelegate;
        protected virtual SimpleCheckHandler CheckDelegate
        {
            get { return _ruleDelegate; }
            set { _ruleDelegate = value; }
        }
        public override bool Validate(DeviceObject deviceObject)
        {
            // The passed deviceObject is ignored; the captured delegate alone decides.
            return CheckDelegate();
        }
    }
}
