/*
 * Saves an image posted by a CKEditor upload dialog into a folder under /images/ named by the
 * ImagePath query value, then writes a script that hands the image URL to the editor's callback.
 * Any exception is caught and ignored, so a failed upload ends without a reply.
 */
using System;
using System.Web;

public class ImageUploader : IHttpHandler
{
    public void ProcessRequest(HttpContext context)
    {
        try
        {
            HttpPostedFile fileUpload = context.Request.Files["upload"];
            string CKEditorFuncNum = context.Request["CKEditorFuncNum"];
            string relativePath = context.Request.QueryString["ImagePath"];

            int funcNum;
            // A non-numeric callback number is blanked, so only digits reach the script.
            if (!int.TryParse(CKEditorFuncNum, out funcNum))
                CKEditorFuncNum = "";

            string fileName = System.IO.Path.GetFileName(fileUpload.FileName);
            // Appending "/" lets "/images" itself pass, while "/img" fails; the name must end in
            // jpg, jpeg, png or gif in any case.
            if (!(relativePath + "/").StartsWith("/images/") || relativePath.Contains("..") || !System.Text.RegularExpressions.Regex.IsMatch(fileName, @"(?i)\.(jpe?g|png|gif)$"))
                return;
            fileUpload.SaveAs(context.Server.MapPath(relativePath) + @"\" + fileName);

            string uploadedfiles = System.Configuration.ConfigurationManager.AppSettings["uploadedfiles"].ToString();
            string URLPath = "";

            // A non-empty uploadedfiles setting becomes the URL prefix in place of the save
            // folder.
            if (uploadedfiles != "")
                URLPath = uploadedfiles + fileName;
            else
                URLPath = relativePath + "/" + fileName;

            context.Response.Write("<script>window.parent.CKEDITOR.tools.callFunction(" + CKEditorFuncNum + ", \"" + HttpUtility.JavaScriptStringEncode(URLPath) + "\");</script>");
            context.Response.End();
        }
        catch (Exception)
        {
            
        }
    }

    public bool IsReusable
    {
        get
        {
            return false;
        }
    }
}
