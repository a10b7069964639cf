<%@ Page Language="C#" AutoEventWireup="true" Inherits="Lookup" %>
