/*
 * Tests the customer business-logic class with MSTest: name validation, inserting and reading back
 * customers, sending the notification mail, and saving a record that also sends mail. Mail is
 * checked by watching the "new" subfolder of the directory named by STUB_MAILDIR, so those tests
 * count on something delivering there.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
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
            // A null name is expected to throw NullReferenceException rather than an argument
            // exception.
            Assert.ThrowsExactly<NullReferenceException>(() => target.ValidateCustomerName(null));
        }

        [TestMethod()]
        public void InsertCustomerTest()
        {
            ClsCustomerBAL target = new ClsCustomerBAL();
            Assert.IsTrue(target.InsertCustomer("Carol"));
            // The padded name must match 'Dave' in the lookup below, so the stored name is
            // expected to be trimmed.
            Assert.IsTrue(target.InsertCustomer("  Dave  "));
            // Expects exactly two matches, so this assumes no Carol or Dave rows exist before the
            // test.
            Assert.AreEqual(2, target.LoadCustomers().Select("CustomerName In ('Carol', 'Dave')").Length);
            Assert.ThrowsExactly<NullReferenceException>(() => target.InsertCustomer(null));
        }

        private static string[] GetMessages()
        {
            // Returns full file paths. The directory must exist, or Directory.GetFiles throws.
            return Directory.GetFiles(Environment.GetEnvironmentVariable("STUB_MAILDIR") + "/new");
        }

        [TestMethod()]
        public void SendEmailTest()
        {
            string[] arrBefore = GetMessages();
            Assert.IsTrue(new ClsCustomerBAL().SendEmail());
            // Single() fails unless exactly one new message file appeared, which also catches
            // duplicate sends.
            string strMessage = File.ReadAllText(GetMessages().Except(arrBefore).Single());
            StringAssert.Contains(strMessage, "\nSubject: New Customer Added\n");
            StringAssert.Contains(strMessage, "\nTo: jdoe@mail.example\n");
        }

        [TestMethod()]
        public void SaveRecordTest()
        {
            ClsCustomerBAL target = new ClsCustomerBAL();
            int intMessages = GetMessages().Length;
            // One save is expected to add both a row and exactly one message.
            Assert.IsTrue(target.SaveRecord("Erin"));
            Assert.AreEqual(intMessages + 1, GetMessages().Length);
            Assert.AreEqual(1, target.LoadCustomers().Select("CustomerName = 'Erin'").Length);
            string strHost = Environment.GetEnvironmentVariable("BAL_SMTP_HOST");
            // Replaces the SMTP host so that sending fails. The original value is restored in the
            // finally block, even when the assertion fails.
            Environment.SetEnvironmentVariable("BAL_SMTP_HOST", "127.0.0.2");
            try
            {
                Assert.ThrowsExactly<SmtpException>(() => target.SaveRecord("Frank"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("BAL_SMTP_HOST", strHost);
            }
            // A failed send must leave no Frank row, so SaveRecord is expected not to keep the
            // record when mailing throws.
            Assert.AreEqual(0, target.LoadCustomers().Select("CustomerName = 'Frank'").Length);
        }
    }
}
