<%@ Page Title="OrderList" %>
