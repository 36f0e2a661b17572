/// <summary>
/// Inc_up_yi_zhang_tu_pian 的控件字段
/// </summary>
public partial class Inc_up_yi_zhang_tu_pian
{
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form2;
}
