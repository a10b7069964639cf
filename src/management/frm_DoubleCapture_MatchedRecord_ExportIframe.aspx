<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_frm_DoubleCapture_MatchedRecord_ExportIframe" %>
