<%@ WebHandler Language="C#" CodeBehind="imageuploader.ashx.cs" Class="ImageUploader" %>
