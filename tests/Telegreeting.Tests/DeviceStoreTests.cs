/*
 * Tests the devices table through DbHelperSQLite and password round trips through Encrypt. The
 * first test inserts a device, updates it by address and reads it back; the second checks that a
 * stored password decrypts with the same key and fails with another.
 */
using System;
using Telegreeting.Utils;
using Xunit;

namespace Telegreeting.Tests
{
    public class DeviceStoreTests
    {
        // The statements are the ones UploadFilesDlg runs after a login, and the read-back uses its column indexes.
        [Fact]
        public void LoginSavesDeviceThenUpdatesIt()
        {
            // A fresh GUID-based address stops each run from matching rows left from earlier runs
            // in the shared database file.
            string address = "gw-" + Guid.NewGuid().ToString("N");
            string strSQL = string.Format("SELECT * FROM devices WHERE address='{0}';", address);
            Assert.False(DbHelperSQLite.Exists(strSQL));

            Assert.Equal(1, DbHelperSQLite.ExecuteSql(string.Format("INSERT INTO devices (name,address,type,password) VALUES('{0}','{1}','{2}','{3}');", "", address, "OM50", Encrypt.EncryptDES("old", "CHANGEME"))));
            Assert.True(DbHelperSQLite.Exists(strSQL));

            // Returns 1 because only the row just inserted has this address.
            Assert.Equal(1, DbHelperSQLite.ExecuteSql(string.Format("UPDATE devices SET name='{0}',type='{1}',password='{2}' WHERE address='{3}';", "", "OM20", Encrypt.EncryptDES("s3cret", "CHANGEME"), address)));

            int found = 0;
            // Disposing the reader also closes its connection; rows for other addresses are
            // skipped, and found must end at exactly 1.
            using (var r = DbHelperSQLite.ExecuteReader("select * from devices"))
            {
                while (r.Read())
                {
                    if (r.GetString(2) != address)
                    {
                        continue;
                    }
                    found++;
                    // The column order is id, name, address, type, password, so index 4 holds the
                    // encrypted password.
                    Assert.True(r.GetInt32(0) > 0);
                    Assert.Equal("", r.GetString(1));
                    Assert.Equal("OM20", r.GetString(3));
                    Assert.Equal("s3cret", Encrypt.DecryptDES(r.GetString(4), "CHANGEME"));
                }
            }
            Assert.Equal(1, found);
        }

        [Fact]
        public void PasswordIsStoredEncryptedAndOnlyItsKeyDecryptsIt()
        {
            string stored = Encrypt.EncryptDES("s3cret", "CHANGEME");
            Assert.NotEqual("s3cret", stored);
            Assert.Equal("s3cret", Encrypt.DecryptDES(stored, "CHANGEME"));
            // Decrypting with another key is expected to throw rather than return text.
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Encrypt.DecryptDES(stored, "OTHERKEY"));
        }
    }
}
