// Stand-in for the licence cloud (OCS) service reference: the data contract types that 001's
// ocsService/ classes name as property types. Nothing in 001 calls the cloud, so they carry no members.
using System.Runtime.Serialization;

namespace Tiger.App.Service.ocsService
{
    [DataContract]
    public class ba_dls_info
    {
    }

    [DataContract]
    public class current_purchased_product_history
    {
    }

    [DataContract]
    public class cus_db_address
    {
    }

    [DataContract]
    public class customer_info
    {
    }

    [DataContract]
    public class product_component
    {
    }

    [DataContract]
    public class product_edtion_info
    {
    }

    [DataContract]
    public class product_package
    {
    }

    [DataContract]
    public class role_permission
    {
    }

    [DataContract]
    public class server_info
    {
    }

    [DataContract]
    public class sys_user_grid
    {
    }

    [DataContract]
    public class user_permission
    {
    }

    [DataContract]
    public enum AppInstanceStatus
    {
    }

    [DataContract]
    public enum CheckStatus
    {
    }

    [DataContract]
    public enum PermitStatus
    {
    }
}
