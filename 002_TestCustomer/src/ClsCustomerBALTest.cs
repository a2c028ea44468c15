using System;
using System.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using BAL;

namespace TestCustomer
{
    /// <summary>
    ///This is a test class for ClsCustomerBALTest and is intended
    ///to contain all ClsCustomerBALTest Unit Tests
    ///</summary>
    [TestClass()]
    public class ClsCustomerBALTest
    {
        /// <summary>
        /// MSTest sets this through the public TestContext property before each test runs, so it
        /// stays null until then and must not be read from static initializers.
        /// </summary>
        private TestContext testContextInstance;

        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext
        {
            get
            {
                return testContextInstance;
            }
            set
            {
                // The runner supplies a fresh context for each test.
                testContextInstance = value;
            }
        }

        [TestMethod()]
        public void ValidateCustomerNameTest()
        {
            ClsCustomerBAL target = new ClsCustomerBAL();
            Assert.AreEqual(ValidationResult.Valid, target.ValidateCustomerName("Alex"));
            Assert.AreEqual(ValidationResult.Empty, target.ValidateCustomerName(""));
            Assert.AreEqual(ValidationResult.Empty, target.ValidateCustomerName(" \t "));
            Assert.ThrowsExactly<NullReferenceException>(() => target.ValidateCustomerName(null));
        }

        [TestMethod()]
        public void InsertCustomerTest()
        {
            ClsCustomerBAL target = new ClsCustomerBAL();
            Assert.IsTrue(target.InsertCustomer("Carol"));
            Assert.IsTrue(target.InsertCustomer("  Dave  "));
            DataTable customers = target.LoadCustomers();
            Assert.AreEqual(1, customers.Select("CustomerName = 'Carol'").Length);
            Assert.AreEqual(1, customers.Select("CustomerName = 'Dave'").Length);
            Assert.ThrowsExactly<NullReferenceException>(() => target.InsertCustomer(null));
        }
    }
}
